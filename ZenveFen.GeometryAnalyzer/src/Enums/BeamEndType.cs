namespace ZenveFen.GeometryAnalyzer.Enums
{
    /// <summary>
    /// How a member's end meets what it is nailed to: not yet known, free, split there, or running
    /// along (tangential to) it.
    /// </summary>
    public enum BeamEndType
    {
        None,
        Free,
        Split,
        Tangential
    }
}
