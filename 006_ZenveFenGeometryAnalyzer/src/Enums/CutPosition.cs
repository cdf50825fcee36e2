namespace ZenveFen.GeometryAnalyzer.Enums
{
    /// <summary>
    /// The bounding plane of a beam that a cut opens onto: an end (Left at the start, Right at the
    /// end) or a side; None when the cut reaches no bounding plane.
    /// </summary>
    public enum CutPosition
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Front,
        Back
    }
}
