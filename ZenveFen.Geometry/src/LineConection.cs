namespace ZenveFen.Geometry
{
    /// <summary>
    /// Which end of a line meets a point.
    /// </summary>
    public enum LineConection
    {
        None,
        Start,
        End
    }
}
