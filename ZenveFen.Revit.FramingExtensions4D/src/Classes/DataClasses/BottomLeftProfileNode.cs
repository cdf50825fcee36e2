namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the bottom profile on the frame's left part (from the left end to the centre).</summary>
    public class BottomLeftProfileNode : BottomProfileNode
    {
        public BottomLeftProfileNode()
        {
        }

        public BottomLeftProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
