namespace ZenveFen.Geometry
{
    /// <summary>
    /// Where a point lies against a plane: on the side its normal points to, the other side, or on it.
    /// </summary>
    public enum PlaneSide
    {
        Below = -1,
        OnPlane = 0,
        Above = 1
    }
}
