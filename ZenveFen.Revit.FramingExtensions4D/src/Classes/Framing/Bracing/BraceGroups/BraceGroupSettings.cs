using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// The settings of a group of braces laid in a zigzag between two lines of the frame: the
    /// diagonal type (this type) and the horizontal type, how the diagonals are spaced, the room
    /// left at both ends, and which members are added.
    /// </summary>
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        public BraceGroupSettings()
        {
        }

        /// <summary>The type of the horizontal members between the diagonals.</summary>
        public CommonTypeInfoBase HorizontalType { get; set; } = new CommonTypeInfoBase();

        public BraceGroupSpacingType SpacingType { get; set; } = BraceGroupSpacingType.MaximalSpacing;

        /// <summary>The step of the diagonals along the lines (the largest step for MaximalSpacing).</summary>
        public double Spacing { get; set; } = 4;

        /// <summary>The angle of the diagonals to the normal of the lines, for FixedAngle.</summary>
        public double Angle { get; set; } = 0.7853981633974483;

        /// <summary>The number of diagonals, for the fixed number spacings.</summary>
        public int FixedCount { get; set; } = 2;

        public double StartSpacing { get; set; }

        public double EndSpacing { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        /// <summary>The distance of a diagonal's end from the plate it leans on.</summary>
        public double OffsetFromPlate { get; set; }

        /// <summary>The gap between two diagonals where they meet.</summary>
        public double OffsetBetweenDiagonals { get; set; }

        public bool MeasureFromBottomPlateAxis { get; set; }

        public bool AddDiagonalBracing { get; set; } = true;

        public bool AddLastDiagonal { get; set; }

        public bool AddBridgingNogging { get; set; }

        public bool AddEverySecondHorizontal { get; set; }

        public bool EverySecondHorizontalStartsFromEvenNumber { get; set; }

        public bool AddHorizontalAsInvisible { get; set; }

        /// <summary>The group is removed from the frame at its next update.</summary>
        public bool DeleteGroup { get; set; }

        /// <summary>
        /// The step of the diagonals along a line of the length given (the end spacing taken off:
        /// the steps are measured from the line's start, the start spacing only moves the first
        /// diagonal's foot) that lies distanceBetweenLines from the other line: the set step, the
        /// step of the set angle, or the length shared out evenly between the diagonals.
        /// </summary>
        public double GetSpacing(double lineLength, double distanceBetweenLines, double frameHostSlope)
        {
            double usable = Math.Max(0, lineLength - EndSpacing);
            switch (SpacingType)
            {
                case BraceGroupSpacingType.FixedAngle:
                    return Math.Tan(Angle) * distanceBetweenLines;
                case BraceGroupSpacingType.MaximalSpacing:
                    if (Spacing <= 0 || usable <= 0)
                    {
                        return Spacing;
                    }
                    return usable / Math.Ceiling(usable / Spacing - 1e-9);
                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                    return FixedCount > 0 ? usable / FixedCount : usable;
                default:
                    return Spacing;
            }
        }

        /// <summary>The offset from the plate, measured along a frame sloped by frameHostSlope.</summary>
        public double GetOffset(double frameHostSlope)
        {
            return OffsetFromPlate / SafeCos(frameHostSlope);
        }

        public double GetOffsetOffsetForTwoDiagonalBracesJoin(double frameHostSlope)
        {
            return OffsetBetweenDiagonals / SafeCos(frameHostSlope);
        }

        private static double SafeCos(double angle)
        {
            double cos = Math.Cos(angle);
            return Math.Abs(cos) < 1e-9 ? 1 : cos;
        }
    }
}
