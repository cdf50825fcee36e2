namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the bottom profile on the frame's right part (from the right end to the centre).</summary>
    public class BottomRightProfileNode : BottomProfileNode
    {
        public BottomRightProfileNode()
        {
        }

        public BottomRightProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
