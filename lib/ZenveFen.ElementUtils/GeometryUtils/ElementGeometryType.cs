namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// How an element's geometry is held: in a family instance's own geometry, or built from a
    /// location curve with two ends, or a planar face.
    /// </summary>
    public enum ElementGeometryType
    {
        Other = 0,
        GeometryInstance = 1,
        TwoPointLocationCurve = 2,
        PlanarFace = 3
    }
}
