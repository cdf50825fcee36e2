namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>A profile node paired with a point of it (its ridge's end), to group nodes by height.</summary>
    public class NodeAndPoint<TNode, TPoint>
    {
        public NodeAndPoint(TNode node, TPoint point)
        {
            Node = node;
            Point = point;
        }

        public TNode Node { get; }

        public TPoint Point { get; }
    }
}
