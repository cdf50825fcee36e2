namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the top profile on the frame's right part (from the right end to the centre).</summary>
    public class TopRightProfileNode : TopProfileNode
    {
        public TopRightProfileNode()
        {
        }

        public TopRightProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
