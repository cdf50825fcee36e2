using System;
using Autodesk.Revit.DB;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    /// <summary>
    /// Generates name for a symbols of a Metal Framing imperial system
    /// </summary>
    public class MetalImperialTypeNameGenerator : ITypeNameGenerator
    {
        /// <summary>
        /// Part number stud: 512S125-68
        /// Part number track: 512T125-68
        /// Track means structural top and bottom plates
        /// 512 - depth in hundredths of an inch
        /// T125 - 1 1/4 inch flanges
        /// 68 - thickness of the metal
        /// 362T200-68
        /// 600T200-33
        /// </summary>
        public string Generate(FamilySymbol source, double currentLayerWidth, out double finalTypeD)
        {
            finalTypeD = 0;
            // The parts are joined as depth, code, flange, "-", mils. For example, 5.5 in, S, 1.25
            // in and 68 give 550S125-68.
            var metal = GetPlateOrStudCode(source);
            var depth = GetD(currentLayerWidth);
            var flange = GetBf(source);
            var fmMills = GetFmMills(source);
            var newName = depth + metal + flange + "-" + fmMills;
            return newName;
        }

        /// <summary>
        /// Thickness of the metal of the source symbol
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetFmMills(FamilySymbol source)
        {
            var thickness = source.GetFmMis();
            return thickness;
        }

        /// <summary>
        /// Flange width in hundredths of an inch
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetBf(FamilySymbol source)
        {
            var bfApi = source.GetBf();
            var bfInches = UnitUtils.ConvertFromInternalUnits(bfApi, DisplayUnitType.DUT_DECIMAL_INCHES);

            bfInches = Round(bfInches);
            // Rounding to 3 decimals before flooring keeps floating error from losing a hundredth.
            // For example, 1.2499999 rounds to 1.25 and gives 125 instead of 124.
            var bfString = ((int)Math.Floor(bfInches * 100)).ToString();
            return bfString;
        }

        /// <summary>
        /// If name contains word T then S should be converted to T 
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetPlateOrStudCode(FamilySymbol source)
        {
            var code = "S";
            // "T" is used only when the name has a T and no S; otherwise the code is always "S".
            if (source.Name.Contains("T") && !source.Name.Contains("S"))
            {
                code = "T";
            }
            return code.ToString();
        }

        /// <summary>
        /// Layer width in hundredths of an inch
        /// </summary>
        /// <param name="currentLayerWidth"></param>
        /// <returns></returns>
        private string GetD(double currentLayerWidth)
        {
            // Rounding before flooring works as in GetBf. For example, 3.625 in gives 362.
            var lwInInches = UnitUtils.ConvertFromInternalUnits(currentLayerWidth, DisplayUnitType.DUT_DECIMAL_INCHES);
            lwInInches = Round(lwInInches);
            var lw = ((int)Math.Floor(lwInInches * 100)).ToString();
            return lw;
        }

        private static double Round(double value)
        {
            return Math.Round(value, 3);
        }
    }
}
