namespace ZenveFen.GeometryAnalyzer.Enums
{
    /// <summary>
    /// The side of a beam, seen along it from its start, on which a cut face lies.
    /// </summary>
    public enum PositionSide
    {
        Left,
        Right
    }
}
