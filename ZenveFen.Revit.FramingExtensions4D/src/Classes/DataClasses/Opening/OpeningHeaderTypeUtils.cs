/*
 * Decides which opening header configurations may be offered for the current tool and host, and
 * reads beam counts and sides out of each OpeningHeaderType member's name with regular
 * expressions. IsConfigurationAllowed checks the type against fixed lists chosen by the
 * GLOBAL_STATE tool and host queries and the header stud type. The parsing methods work on the
 * name text alone: a count is the digit before an X or Y at a set position, and a side is the
 * character after an X. GetTotalBeamCount adds four of those parsed counts. When a name doesn't
 * match, the methods return 0 and FrameSide.Undefined instead of throwing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningHeaderTypeUtils
    {
        /// <summary>
        /// Returns true only when the type is in the list for the current branch: a custom header
        /// first, then steel or wood, then top-support stud or not, then floor/roof or wall.
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningHeaderType headerType, StudType headerStudType)
        {
            if (IsCustomHeader(headerType))
                return true;

            // The steel branch always returns here and never reaches the wood lists below.
            if (GLOBAL_STATE.IsSteelTool())
            {
                if (headerStudType == StudType.TopSupportHeaderStud)
                {
                    // Undefined counts as allowed in these lists so a header with no configuration
                    // set still passes.
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.Undefined)
                        return true;

                    if (GLOBAL_STATE.IsWall()
                        && (headerType == OpeningHeaderType.L1Y2XC0Y3Z
                            || headerType == OpeningHeaderType.L1Y2XS0Y3Z))
                        return true;
                }
                else
                {
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.Undefined
                        //L2Y0X0Y1Z Needed to test triple headers
                        //L3Y0X0Y1Z Needed to TEST tripple headers
                        || headerType == OpeningHeaderType.L2Y0X0Y1Z
                        || headerType == OpeningHeaderType.L3Y0X0Y1Z
                       )
                        return true;

                    if (GLOBAL_STATE.IsWall())
                    {
                        if (headerType == OpeningHeaderType.L1Y2XS1Y3Z
                                || headerType == OpeningHeaderType.L1Y2XC1Y3Z)
                            return true;
                    }
                }
                // A steel type that matched no list is rejected here.
                return false;
            }
            //WOOD
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                // Floor and roof hosts allow only the plain type and Undefined for top-support
                // studs.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.Undefined)
                        return true;
                }
                else
                {
                    // Undefined is not in this wall list, so a top-support stud in a wood wall
                    // with no configuration set is rejected.
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.L0Y2XS0Y3Z
                        || headerType == OpeningHeaderType.L0Y1XL0Y3Z
                        || headerType == OpeningHeaderType.L0Y2XL0Y3Z
                        || headerType == OpeningHeaderType.L0Y3XL0Y3Z
                        || headerType == OpeningHeaderType.L0Y4XL0Y3Z
                        || headerType == OpeningHeaderType.L0Y1XR0Y3Z
                        || headerType == OpeningHeaderType.L0Y2XR0Y3Z
                        || headerType == OpeningHeaderType.L0Y3XR0Y3Z
                        || headerType == OpeningHeaderType.L0Y4XR0Y3Z
                       )
                        return true;
                }
            }
            else
            {
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.Undefined
                        //L2Y0X0Y1Z Needed to test triple headers
                        //L3Y0X0Y1Z Needed to TEST tripple headers
                        || headerType == OpeningHeaderType.L2Y0X0Y1Z
                        || headerType == OpeningHeaderType.L3Y0X0Y1Z
                       )
                        return true;
                }
                else
                {
                    if (headerType == OpeningHeaderType.L0Y0X0Y1Z
                        || headerType == OpeningHeaderType.Undefined
                        //L2Y0X0Y1Z Needed to test triple headers
                        //L3Y0X0Y1Z Needed to TEST tripple headers
                        || headerType == OpeningHeaderType.L2Y0X0Y1Z
                        || headerType == OpeningHeaderType.L3Y0X0Y1Z

                        || headerType == OpeningHeaderType.L1Y1XL0Y0Z
                        || headerType == OpeningHeaderType.L3XSL1Y0X2Y3Z
                        || headerType == OpeningHeaderType.L3XSL1Y0X1Y3Z
                        || headerType == OpeningHeaderType.L3XSL1Y0X0Y3Z
                        || headerType == OpeningHeaderType.L1Y2XS1Y3Z
                        || headerType == OpeningHeaderType.L0Y1XL0Y3Z
                        || headerType == OpeningHeaderType.L0Y1XR0Y3Z

                        || headerType == OpeningHeaderType.L0Y3XS0Y3Z
                        || headerType == OpeningHeaderType.L0Y2XS0Y3Z
                        || headerType == OpeningHeaderType.L1Y2XR1Y3Z
                        || headerType == OpeningHeaderType.L1Y2XL1Y3Z)
                        return true;
                }

                // These extra types are checked only for studs that are not top-support studs, and
                // only in a wall with the wood tool.
                if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.IsWall())
                {
                    if (headerType == OpeningHeaderType.L0Y2XL0Y3Z
                    || headerType == OpeningHeaderType.L0Y3XL0Y3Z
                    || headerType == OpeningHeaderType.L0Y4XL0Y3Z
                    || headerType == OpeningHeaderType.L0Y2XR0Y3Z
                    || headerType == OpeningHeaderType.L0Y3XR0Y3Z
                    || headerType == OpeningHeaderType.L0Y4XR0Y3Z
                    )
                        return true;

                    // The two Special types also get a fixed X count of 5 in
                    // GetCountAndSindeInXDirectionSecond.
                    if (headerType == OpeningHeaderType.L0Y3XS0Y3ZSpecial
                    || headerType == OpeningHeaderType.L1Y3XS1Y3ZSpecial)
                        return true;
                }
            }
            return false;
        }

        // This extension method is broken out so you can use a similar pattern with 
        // other MetaData elements in the future. This is your base method for each.
        public static string GetDescription(this Enum value)
        {
            // Returns the DescriptionAttribute text of a named enum member, or null when the value
            // has no single member name or its field has no such attribute.
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 1 for every header type; the argument is not read.
        /// </summary>
        public static int GetConfigKingStudCount(OpeningHeaderType headerType)
        {
            return 1;
        }

        /// <summary>
        /// For L0Y2XS0Y3Z the first "L&lt;digit&gt;Y" is "L0Y", giving 0; for L3XSL1Y0X2Y3Z the
        /// first match is "L1Y", giving 1.
        /// </summary>
        public static int GetCountInYDirectionFirst(this OpeningHeaderType headerType)
        {
            try
            {
                var regex = new Regex(@"L(?<YCount>\d)Y");
                // Enum.GetName returns null for a value that is not a named member, Regex.Matches
                // then throws, and the catch makes the result 0.
                var matches = regex.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                // Only the first match is read; the loop returns at once.
                foreach (Match matche in matches)
                {
                    return int.Parse(matche.Groups["YCount"].Value);
                }
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        public static int GetCountInYDirectionSecond(this OpeningHeaderType headerType)
        {
            try
            {
                // Reads the digit before the last "Y<digit>Z" pair: L0Y2XS0Y3Z gives 0 from
                // "0Y3Z", and L3XSL1Y0X2Y3Z gives 2 from "2Y3Z".
                var regex = new Regex(@"(?<YCount>\d)Y\dZ");
                var matches = regex.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                foreach (Match matche in matches)
                {
                    return int.Parse(matche.Groups["YCount"].Value);
                }
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        /// <summary>
        /// Reads the digit before a final Z: L0Y2XS0Y3Z gives 3. Names ending in "Special" don't
        /// end in Z, so they give 0; GetTotalBeamCount does not use this value.
        /// </summary>
        public static int GetZ(OpeningHeaderType headerType)
        {
            try
            {
                var regex = new Regex(@"(?<ZCount>\d)Z$");
                var matches = regex.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                foreach (Match matche in matches)
                {
                    var number = int.Parse(matche.Groups["ZCount"].Value);
                    return number;
                }
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        /// <summary>
        /// The two leading wildcards mean the X may not sit at the start of the name: in L0Y2XS0Y3Z
        /// the first match is "0Y2X", so the count is 2 and the side letter is "S".
        /// </summary>
        public static int GetCountAndSindeInXDirectionSecond(this OpeningHeaderType headerType, out FrameSide side)
        {
            var result = 0;
            side = FrameSide.Undefined;
            try
            {
                var regex = new Regex(@"..(?<XCount>\d)X");
                var matches = regex.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                foreach (Match matche in matches)
                {
                    result = int.Parse(matche.Groups["XCount"].Value);
                    // The side regex searches from the start on its own, and the last match found
                    // decides the side.
                    var regexS = new Regex(@"..\dX(?<XSide>.)");
                    var matchesS = regexS.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                    foreach (Match matcheS in matchesS)
                    {
                        var sideName = matcheS.Groups["XSide"].Value;
                        side = FrameSideUtilities.GetSide(sideName);
                    }

                    // The Special types replace the parsed count with 5; for L0Y3XS0Y3ZSpecial the
                    // parsed 3 becomes 5.
                    if(IsSpecialFillConfiguration(headerType))
                    {
                        result = 5;
                    }

                    return result;
                }
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Matches only when the name starts with "L&lt;digit&gt;X", as in L3XSL1Y0X2Y3Z, which
        /// gives 3 with side "S"; names such as L0Y2XS0Y3Z give 0 and Undefined.
        /// </summary>
        public static int GetCountAndSindeInXDirectionFirst(this OpeningHeaderType headerType, out FrameSide side)
        {
            var result = 0;
            side = FrameSide.Undefined;
            try
            {
                var regex = new Regex(@"^L(?<XCount>\d)X");
                var matches = regex.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                foreach (Match matche in matches)
                {
                    result = int.Parse(matche.Groups["XCount"].Value);
                    var regexS = new Regex(@"^L\dX(?<XSide>.)");
                    var matchesS = regexS.Matches(Enum.GetName(typeof(OpeningHeaderType), headerType));
                    foreach (Match matcheS in matchesS)
                    {
                        var sideName = matcheS.Groups["XSide"].Value;
                        side = FrameSideUtilities.GetSide(sideName);
                    }
                    return result;
                }
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Adds the first X count, both Y counts and the second X count. For L3XSL1Y0X2Y3Z that is
        /// 3 + 1 + 2 + 0 = 6, the second X count coming from "1Y0X"; for L0Y2XS0Y3Z it is 0 + 0 + 0
        /// + 2 = 2.
        /// </summary>
        public static int GetTotalBeamCount(OpeningHeaderType headerType)
        {
            var result = 0;
            try
            {
                // The side outputs are discarded; only the counts are summed.
                FrameSide s;
                result += GetCountAndSindeInXDirectionFirst(headerType, out s);
                result += GetCountInYDirectionFirst(headerType);
                result += GetCountInYDirectionSecond(headerType);
                result += GetCountAndSindeInXDirectionSecond(headerType, out s);
            }
            catch
            {
                // ignored
            }
            return result;
        }

        internal static bool IsSpecialFillConfiguration(OpeningHeaderType openingHeaderType)
        {
            return openingHeaderType == OpeningHeaderType.L0Y3XS0Y3ZSpecial
                                                        || openingHeaderType == OpeningHeaderType.L1Y3XS1Y3ZSpecial;
        }

        internal static bool IsCustomHeader(this OpeningHeaderType openingHeaderType)
        {
            return openingHeaderType == OpeningHeaderType.CustomHeaderType;
        }

        /// <summary>
        /// Lists every member in enum order, with CustomHeaderType moved to index 0.
        /// </summary>
        public static List<OpeningHeaderType> GetOpeningHeaderTypes()
        {
            var types = new List<OpeningHeaderType>();
            foreach (var value in Enum.GetValues(typeof(OpeningHeaderType)))
            {
                types.Add((OpeningHeaderType)value);
            }
            // Removing before inserting leaves exactly one CustomHeaderType entry, at the front.
            types.RemoveAll(x => x == OpeningHeaderType.CustomHeaderType);
            types.Insert(0, OpeningHeaderType.CustomHeaderType);
            return types;
        }
    }
}
