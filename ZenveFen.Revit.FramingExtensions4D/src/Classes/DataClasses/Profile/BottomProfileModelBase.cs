using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>The segments of a bottom profile (bottom plates or bottom pad), by the frame's left and right part.</summary>
    public class BottomProfileModelBase
    {
        public BottomProfileModelBase()
        {
        }

        public LeftProfileSegmentGroup<BottomProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();
    }
}
