using Autodesk.Revit.DB;
using ZenveFen.SplitExtentions.Enums;

namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// The span that an opening or a hosted element takes along its host's location line, with the
    /// distance that split points keep from it. A side is original when it is the element's own
    /// edge and not a cut made where two spans overlap.
    /// </summary>
    public class HostInsert
    {
        public HostInsert(Curve locationLine, InsertCategory category, double splitDistance, bool isLeftSideOriginal,
            bool isRightSideOriginal, bool isProperWidth, InsertSplittingType splittingType)
        {
            LocationLine = locationLine;
            Category = category;
            SplitDistance = splitDistance;
            IsLeftSideOriginal = isLeftSideOriginal;
            IsRightSideOriginal = isRightSideOriginal;
            IsProperWidth = isProperWidth;
            SplittingType = splittingType;
        }

        public Curve LocationLine { get; }
        public InsertCategory Category { get; }
        public double SplitDistance { get; }
        public bool IsLeftSideOriginal { get; }
        public bool IsRightSideOriginal { get; }
        public bool IsProperWidth { get; }
        public InsertSplittingType SplittingType { get; }
    }
}
