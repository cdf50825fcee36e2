namespace ZenveFen.CncWood
{
    /// <summary>
    /// The side of a frame's bounding planes that a trimming cut runs along; PlaneNone for a cut
    /// inside the panel.
    /// </summary>
    public enum BoundingPlanePosition
    {
        PlaneNone,
        Left,
        Right,
        Top,
        Bottom
    }
}
