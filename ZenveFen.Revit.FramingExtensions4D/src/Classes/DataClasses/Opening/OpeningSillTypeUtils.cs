/*
 * Static helpers for OpeningSillType that work out beam counts and sides by applying regular
 * expressions to the enum member names. They also list the values offered for selection and tell
 * whether a value is allowed in the current tool mode. The parsers read the digit in front of "Y"
 * or "X" in a name such as S0Y1XL0Y3Z. The character after the X count is read as the side. A name
 * that does not match, or a failure while parsing, gives 0 and FrameSide.Undefined.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenveFen.Revit.FramingExtensions4D.Frame;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningSillTypeUtils
    {
        public static List<OpeningSillType> GetDisAllowedValues()
        {
            return new List<OpeningSillType> { OpeningSillType.S0Y0X };
        }

        /// <summary>
        /// In steel tool mode the two sill types S0Y1XL0Y3Z and S0Y1XR0Y3Z are rejected, and every
        /// other value is allowed.
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningSillType sillType)
        {
            if (GLOBAL_STATE.IsSteelTool() && (sillType == OpeningSillType.S0Y1XL0Y3Z || sillType == OpeningSillType.S0Y1XR0Y3Z))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sums the X count and the Y count; for S0Y1XL0Y3Z that is 1 + 0 = 1. The side result is
        /// not used here.
        /// </summary>
        public static int GetTotalBeamCount(OpeningSillType sillType)
        {

            var r = 0;
            try
            {

                FrameSide xSide;
                r += GetCountAndSindeInXDirectionFirst(sillType, out xSide);
                r += GetCountInYDirectionFirst(sillType);


            }
            catch
            {
            }

            return r;
        }

        public static int GetCountInYDirectionFirst(OpeningSillType sillType)
        {
            try
            {

                // Only the first match is used, which is the digit right after the leading S;
                // S0Y1XL0Y3Z gives 0.
                var regex = new Regex(@"S(?<YCount>\d)Y");

                var mts = regex.Matches(Enum.GetName(typeof(OpeningSillType), sillType));



                foreach (Match mt in mts)
                {
                    var yCount = Int32.Parse(mt.Groups["YCount"].Value);
                    return yCount;

                }




            }
            catch
            {
            }

            return 0;
        }

        public static int GetCountAndSindeInXDirectionFirst(OpeningSillType sillType, out FrameSide side)
        {
            int r = 0;
            side = FrameSide.Undefined;

            try
            {

                // The two characters before the digit make the first match in S0Y1XL0Y3Z the text
                // 0Y1X, so the X count is 1.
                var regex = new Regex(@"..(?<XCount>\d)X");
                var mts = regex.Matches(Enum.GetName(typeof(OpeningSillType), sillType));



                foreach (Match mt in mts)
                {
                    r = Int32.Parse(mt.Groups["XCount"].Value);

                    //S0Y1XL0Y3Z
                    var regex1 = new Regex(@"..\dX(?<XSide>.)");
                    var mts1 = regex1.Matches(Enum.GetName(typeof(OpeningSillType), sillType));

                    foreach (var match in mts1)
                    {
                        var match1 = (Match)match;
                        var l = match1.Groups["XSide"].Value;
                        side = FrameSideUtilities.GetSide(l);
                    }

                    return r;
                }
            }
            catch
            {

            }


            return r;
        }


        internal static bool IsCustomSill(this OpeningSillType openingSillType)
        {
            return openingSillType == OpeningSillType.CustomSillType;
        }


        /// <summary>
        /// Lists every enum value once with CustomSillType moved to the front; the other values
        /// keep the order Enum.GetValues returns.
        /// </summary>
        public static List<OpeningSillType> GetOpeningSillTypes()
        {
            var innerTypes = new List<OpeningSillType>();

            foreach (OpeningSillType openingSillType in Enum.GetValues(typeof(OpeningSillType)))
            {
                innerTypes.Add(openingSillType);
            }

            innerTypes.RemoveAll(x => x == OpeningSillType.CustomSillType);

            innerTypes.Insert(0, OpeningSillType.CustomSillType);

            return innerTypes;
        }


    }
}
