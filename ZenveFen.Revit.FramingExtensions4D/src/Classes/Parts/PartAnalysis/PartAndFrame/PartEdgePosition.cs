namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// Whether an edge of a part's profile lies on its side, inside it or on an inner loop (an opening).
    /// </summary>
    public enum PartEdgePosition
    {
        SideEdge,
        Internal,
        InnerLoopEdge,
        Opposite,
    }
}
