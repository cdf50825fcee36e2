namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the top profile on the frame's left part (from the left end to the centre).</summary>
    public class TopLeftProfileNode : TopProfileNode
    {
        public TopLeftProfileNode()
        {
        }

        public TopLeftProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
