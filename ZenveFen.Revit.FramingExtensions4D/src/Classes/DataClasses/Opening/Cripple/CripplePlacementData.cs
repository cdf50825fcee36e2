/*
 * Carries a cripple strategy's result: the stud count, the offset of the first stud, the spacing
 * between studs, the zone length and whether a fixed count was requested. Optional zone points are
 * set separately from the constructor.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CripplePlacementData
    {
        public CripplePlacementData(int neededCount, double startOffset, double spacing, double length, bool useFixedNumber)
        {
            NeededCount = neededCount;
            StartOffset = startOffset;
            Spacing = spacing;
            Length = length;
            UseFixedNumber = useFixedNumber;
        }

        public int NeededCount { get; set; }
        public double StartOffset { get; set; }
        public double Spacing { get; set; }
        public double Length { get; set; }
        public bool UseFixedNumber { get; set; }

        /// <summary>
        /// True when a fixed count was requested but that count is zero, so callers can tell an
        /// explicit zero from a count derived from spacing.
        /// </summary>
        public bool IsUseFixedNumberAndZero()
        {
            return UseFixedNumber && NeededCount == 0;
        }

        public CripplePlacementAdditionalData GeomericInfo { get; set; }
    }

    public class CripplePlacementAdditionalData
    {
        public XYZ CrippleZoneStartPoint;
        public XYZ CrippleZoneEndPoint;
        public double InitialOffset;
    }
}
