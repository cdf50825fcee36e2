using System;
using System.Text.RegularExpressions;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Reads a wall end configuration from its FrameEndType name, as TJoinTypeUtilities does for
    /// T joins: "_2Y1XA" is two studs across the end (Y) and one horizontal block (X) placed A;
    /// letters after a Y count say how that group stands ("S" sided, "SD" at a distance, "SDD"
    /// at a distance from a first, virtual beam, "E" external).
    /// </summary>
    public static class FrameEndTypeUtils
    {
        public static bool IsCustomJoin(this FrameEndType endType)
        {
            return endType == FrameEndType._CustomJoin;
        }

        /// <summary>The end's studs stand at a set distance from each other ("YSD", not "YSDD").</summary>
        public static bool IsSideToSideStudOffset(this FrameEndType endType)
        {
            string name = GetName(endType);
            return name.Contains("YSD") && !name.Contains("YSDD");
        }

        /// <summary>The first beam of the end is not placed; the others are measured from it ("YSDD").</summary>
        public static bool IsFirstVirtualBeam(this FrameEndType endType)
        {
            return GetName(endType).Contains("YSDD");
        }

        /// <summary>Studs of the first group across the end, whatever their placing ("_2Y..." gives 2).</summary>
        public static int GetCountInYDirectionFirst(FrameEndType endType)
        {
            Match match = Regex.Match(GetName(endType), @"^_(?<YCount>\d)Y");
            return match.Success ? int.Parse(match.Groups["YCount"].Value) : 0;
        }

        /// <summary>
        /// Studs of the first group when the name says how they are placed ("_3YSDD0X" gives 2,
        /// Distance, its first, virtual beam not placed; "_2YS..." gives 2, Sided); 0 and
        /// Undefined when the group has no placing.
        /// </summary>
        public static int GetCountInYDirectionFirstSided(FrameEndType endType, out FrameSide side)
        {
            side = FrameSide.Undefined;
            Match match = Regex.Match(GetName(endType), @"^_(?<YCount>\d)Y(?<Placing>S[A-Z]*?)(?=\d|$)");
            if (!match.Success)
            {
                return 0;
            }
            side = match.Groups["Placing"].Value.Contains("D") ? FrameSide.Distance : FrameSide.Sided;
            return int.Parse(match.Groups["YCount"].Value) - (IsFirstVirtualBeam(endType) ? 1 : 0);
        }

        /// <summary>Studs of the first group placed on the external side ("_2YE..." gives 2).</summary>
        public static int GetCountInYDirectionFirstExternal(FrameEndType endType)
        {
            Match match = Regex.Match(GetName(endType), @"^_(?<YCount>\d)YE");
            return match.Success ? int.Parse(match.Groups["YCount"].Value) : 0;
        }

        /// <summary>Studs of the last group across the end when there are several ("_1Y1YB1Y0X" gives 1); 0 for one group.</summary>
        public static int GetCountInYDirectionLast(FrameEndType endType)
        {
            MatchCollection matches = Regex.Matches(GetName(endType), @"(?<YCount>\d)Y");
            return matches.Count > 1 ? int.Parse(matches[matches.Count - 1].Groups["YCount"].Value) : 0;
        }

        /// <summary>Horizontal blocks of the end and how they are placed ("_1Y1XA" gives 1 and A).</summary>
        public static int GetCountAndSindeInXDirection(FrameEndType endType, out FrameSide side)
        {
            side = FrameSide.Undefined;
            Match match = Regex.Match(GetName(endType), @"(?<XCount>\d)X(?<XSide>.?)");
            if (!match.Success)
            {
                return 0;
            }
            side = FrameSideUtilities.GetSide(match.Groups["XSide"].Value);
            return int.Parse(match.Groups["XCount"].Value);
        }

        private static string GetName(FrameEndType endType)
        {
            return Enum.GetName(typeof(FrameEndType), endType) ?? string.Empty;
        }
    }
}
