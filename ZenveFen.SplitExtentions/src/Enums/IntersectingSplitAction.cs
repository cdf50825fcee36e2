namespace ZenveFen.SplitExtentions.Enums
{
    /// <summary>
    /// What happens to a split point that falls in an opening: it is moved out of the opening, or
    /// the location is ignored and the point is dropped.
    /// </summary>
    public enum IntersectingSplitAction
    {
        MoveAndCreate,
        Ignore_Location
    }
}
