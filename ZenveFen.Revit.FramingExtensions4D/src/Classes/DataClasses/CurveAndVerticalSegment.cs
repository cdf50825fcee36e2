using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A vertical line of the frame (a stud, a wall end, an opening side or a virtual split line)
    /// with the segment it was taken from and the opening it belongs to.
    /// </summary>
    public class CurveAndVerticalSegment : CurveAndSegmentBase
    {
        public CurveAndVerticalSegment(Curve c) : this(c, null, null, null)
        {
        }

        public CurveAndVerticalSegment(Curve c, VerticalFrameSegment seg, Element elementUsedToGenerateCurve, string openingUid)
        {
            C = c;
            Seg = seg;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
            OpeningUid = openingUid;
        }

        public VerticalFrameSegment Seg { get; set; }

        public Element ElementUsedToGenerateCurve { get; set; }

        /// <summary>The opening the line is a side of; null for studs and wall ends.</summary>
        public string OpeningUid { get; set; }

        public string JoinedOpeningUid { get; set; }

        /// <summary>A mark that the intersections hand on as the segment's tag (e.g. a split line on a sloped frame).</summary>
        public string Tag { get; set; }

        /// <summary>True only when both lines are sides of the same (named) opening.</summary>
        public bool IsEqualOpenings(CurveAndVerticalSegment other)
        {
            return other != null && !string.IsNullOrWhiteSpace(OpeningUid) && OpeningUid == other.OpeningUid;
        }
    }
}
