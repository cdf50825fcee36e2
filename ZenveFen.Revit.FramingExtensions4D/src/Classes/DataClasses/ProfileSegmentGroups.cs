using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The top profile segments of a frame's left part, as a frame's stored data names them.</summary>
    public class TopLeftProfileSegmentGroup : LeftProfileSegmentGroup<TopProfileSegment>
    {
    }

    /// <summary>The top profile segments of a frame's right part.</summary>
    public class TopRightProfileSegmentGroup : RightProfileSegmentGroup<TopProfileSegment>
    {
    }

    /// <summary>The bottom profile segments of a frame's left part.</summary>
    public class BottomLeftProfileSegmentGroup : LeftProfileSegmentGroup<BottomProfileSegment>
    {
    }

    /// <summary>The bottom profile segments of a frame's right part.</summary>
    public class BottomRightProfileSegmentGroup : RightProfileSegmentGroup<BottomProfileSegment>
    {
    }
}
