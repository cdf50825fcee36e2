/*
 * Answers questions about T-join types by reading each enum member's name as a code. A digit
 * before "Y" gives a Y-direction beam count, a digit before "X" gives an X-direction count, and
 * the character after that "X" selects a frame side. The Y and X parsers are combined into a total
 * beam count and into a configuration length built from the dimensions b and h. A separate list
 * decides which join types are allowed for steel and for every other structural material. Small
 * membership tests pick out the center configurations and tell left from right.
 */
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins
{
    public static class TJoinTypeUtilities
    {
        /// <summary>
        /// Steel accepts only the members ending in "Metal" plus _CustomJoin, and any other
        /// material value uses the second list. _CustomJoin appears in both lists, so it is allowed
        /// for every material.
        /// </summary>
        public static bool IsConfigurationAllowed(
            TJoinType joinType, 
            Autodesk.Revit.DB.Structure.StructuralMaterialType woodOrMetal)
        {


            if(woodOrMetal==Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel)
            {

                if(joinType==TJoinType.T0Y0X0ZMetal
                    ||joinType==TJoinType.T2YE0X0Y0ZMetal
                    ||joinType==TJoinType.T2YE1XSAMetal
                    ||joinType==TJoinType.T2YS0X0Z0Metal
                    ||joinType==TJoinType.T2YEC0X0Y0ZMetal
                    ||joinType==TJoinType.T2YSDB1XSAMetal
                    || joinType == TJoinType.T2YSDB0XSAMetal
                    || joinType == TJoinType.T1YELC1XSA0ZMetal
                    ||joinType==TJoinType.T1YERC1XSA0ZMetal
                    || joinType == TJoinType._CustomJoin
                    ) return true;
                else return false;
            }
            else
            {

                if(joinType == TJoinType.T2YE1XSA
                    ||joinType == TJoinType.T2YSD1XSA
                    ||joinType == TJoinType.T2YSD1XSAB
                    ||joinType == TJoinType.T2YP0X1ZB
                    ||joinType == TJoinType.T0Y0X0Z
                    ||joinType == TJoinType.T2YE0X0Y0Z
                     ||joinType == TJoinType.T1YC0X0Z
                     ||joinType == TJoinType.T1YEL1XSA
                     ||joinType == TJoinType.T1YER1XSA
                     ||joinType == TJoinType.T2YELR1XSA
                     ||joinType == TJoinType.T0Y1XSA
                     ||joinType == TJoinType.T2YAT1XSA
                     ||joinType == TJoinType._CustomJoin
                    ) return true;
                else return false;
            }
        }

        /// <summary>
        /// Reads the digit in the first "T&lt;digit&gt;Y" of the member name, so T2YE1XSA gives 2
        /// and T0Y1XSA gives 0. An undefined enum value makes Enum.GetName return null,
        /// Regex.Matches throws, and the empty catch turns that into 0. A result of 0 therefore
        /// cannot be told apart from an explicit "0Y".
        /// </summary>
        public static int GetCountInYDirectionFirst(TJoinType type)
        {
            try
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"T(?<YCount>\d)Y");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(Enum.GetName(typeof(TJoinType), type));
                foreach (System.Text.RegularExpressions.Match match in matches)
                {

                    return int.Parse(match.Groups["YCount"].Value);
                }


            }
            catch { }
            return 0;
        }
        /// <summary>
        /// The regex requires "YE" right after the count, so T2YELR1XSA gives 2 while T1YC0X0Z
        /// gives 0.
        /// </summary>
        public static int GetCountInYDirectionExternalFirst(TJoinType type)
        {
            try
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"T(?<YCount>\d)YE");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(Enum.GetName(typeof(TJoinType), type));
                foreach (System.Text.RegularExpressions.Match match in matches)
                {

                    return int.Parse(match.Groups["YCount"].Value);
                }


            }
            catch { }
            return 0;
        }
        /// <summary>
        /// This works like the other Y parsers but matches only a count followed by "YI". Every
        /// other name returns 0.
        /// </summary>
        public static int GetCountInYDirectionInternalFirst(TJoinType type)
        {
            try
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"T(?<YCount>\d)YI");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(Enum.GetName(typeof(TJoinType), type));
                foreach (System.Text.RegularExpressions.Match match in matches)
                {

                    return int.Parse(match.Groups["YCount"].Value);
                }


            }
            catch { }
            return 0;
        }

        /// <summary>
        /// There is no "T" anchor, so the match can fall anywhere in the name. T2YE1XSA gives 1,
        /// and T2YE0X0Y0Z gives 0 because it contains no "XSA".
        /// </summary>
        public static int GetCountInXDirectionSidedAutomatic(TJoinType type)
        {
            try
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"(?<XCount>\d)XSA");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(Enum.GetName(typeof(TJoinType), type));
                foreach (System.Text.RegularExpressions.Match match in matches)
                {

                    return int.Parse(match.Groups["XCount"].Value);
                }


            }
            catch { }
            return 0;
        }
        /// <summary>
        /// The count comes from the first "&lt;digit&gt;X" in the name. The inner loop walks every
        /// "&lt;digit&gt;X&lt;char&gt;" match, so the side comes from the last such match. For
        /// T2YE1XSA the result is a count of 1, and the side is GetSide("S").
        /// </summary>
        public static int GetCountAndSindeInXDirection(TJoinType type, out Frame.FrameSide side)
        {
            int result = 0;
            // The out parameter must be set before the try block, so callers get Undefined when no
            // "X" pattern exists or parsing fails.
            side = Frame.FrameSide.Undefined;

            try
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"(?<XCount>\d)X");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(Enum.GetName(typeof(TJoinType), type));
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    result = int.Parse(match.Groups["XCount"].Value);

                    System.Text.RegularExpressions.Regex rxx = new System.Text.RegularExpressions.Regex(@"\dX(?<XSide>.)");
                    foreach (System.Text.RegularExpressions.Match matchx in rxx.Matches(Enum.GetName(typeof(TJoinType), type)))
                    {
                        string resultX = matchx.Groups["XSide"].Value;
                        side = Frame.FrameSideUtilities.GetSide(resultX);

                    }


                    // The method returns after the first outer match, so any later "<digit>X"
                    // groups never change the count.
                    return result;
                }


            }
            catch { }
            return result;
        }

        /// <summary>
        /// This adds the Y and X counts, so T2YE1XSA gives 2 + 1 = 3. The side is parsed but then
        /// discarded.
        /// </summary>
        public static int GetTotalBeamCount(TJoinType type)
        {
            int result = 0;
            try
            {
                result += GetCountInYDirectionFirst(type);
                Frame.FrameSide side = Frame.FrameSide.Undefined;
                result += GetCountAndSindeInXDirection(type, out side);

            }
            catch { }
            return result;
        }
        /// <summary>
        /// Each Y beam adds b, and h is added once when any X beam exists. For T2YE1XSA with b =
        /// 0.1 and h = 0.3, the length is 2 × 0.1 + 0.3 = 0.5. T2YE0X0Y0Z has an X count of 0, so
        /// it gives only 2b.
        /// </summary>
        public static double GetConfigLength(TJoinType type, double b, double h)
        {
            double result = 0d;
            try
            {
                int countY = GetCountInYDirectionFirst(type);
                Frame.FrameSide side = Frame.FrameSide.Undefined;
                int countX = GetCountAndSindeInXDirection(type, out side);
                result = countY * b;
                if (countX > 0) result += h;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// This string overload compares against the same four names as the enum overload below,
        /// and the comparison is exact and case-sensitive.
        /// </summary>
        internal static bool IsAllBeamInCenterConfigurationType(string configurationString)
        {
            return configurationString == "T1YEL1XSA"
                    || configurationString == "T1YER1XSA"
                    || configurationString == "T2YELR1XSA"
                    || configurationString == "T0Y1XSA";
        }
        internal static bool IsAllBeamInCenterConfigurationType(TJoinType join)
        {
            return join == TJoinType.T1YEL1XSA
                    || join == TJoinType.T1YER1XSA
                    || join == TJoinType.T2YELR1XSA
                    || join == TJoinType.T0Y1XSA;
        }
        /// <summary>
        /// T2YELR1XSA is counted as left here and also as right in the next method.
        /// </summary>
        internal static bool IsBeamInCenterConfigurationTypeAndLeft(TJoinType join)
        {
            return join == TJoinType.T1YEL1XSA
                    || join == TJoinType.T2YELR1XSA;
        }
        internal static bool IsBeamInCenterConfigurationTypeAndRight(TJoinType join)
        {
            return join == TJoinType.T1YER1XSA
                    || join == TJoinType.T2YELR1XSA;
        }
    }
}
