namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the bottom profile (the bottom plates).</summary>
    public class BottomProfileNode : ProfileNode
    {
        public BottomProfileNode()
        {
        }

        public BottomProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
