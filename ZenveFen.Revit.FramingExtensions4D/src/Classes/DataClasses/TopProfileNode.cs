namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A node of the top profile (the top plates).</summary>
    public class TopProfileNode : ProfileNode
    {
        public TopProfileNode()
        {
        }

        public TopProfileNode(string leftSegmentUid, string rightSegmentUid) : base(leftSegmentUid, rightSegmentUid)
        {
        }
    }
}
