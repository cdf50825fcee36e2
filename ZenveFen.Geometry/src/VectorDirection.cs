namespace ZenveFen.Geometry
{
    /// <summary>
    /// The way a direction points: along or against a reference direction (Positive, Negative),
    /// towards a beam's end (Left at its start, Right at its end), to the left or right of it in a
    /// plane (PerpendicularLeft, PerpendicularRight), or to a corner of a plane's X and Y axes.
    /// </summary>
    public enum VectorDirection
    {
        Positive,
        Negative,
        Left,
        Right,
        PerpendicularLeft,
        PerpendicularRight,
        XMinOrYMin,
        YMinOrXMax
    }
}
