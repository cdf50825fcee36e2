using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Gives the curves along which a sheathing part is divided into the sheets of its layout.
    /// </summary>
    public interface IPartDividingStrategy
    {
        List<SplittingCurve> GenerateDivisionCurves(Part part);
    }
}
