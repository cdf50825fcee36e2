namespace ZenveFen.SplitExtentions.Enums
{
    /// <summary>
    /// How split points are spaced along an element: every split distance from its start (the last
    /// piece takes what is left), or evenly, in as few pieces as keep each within the split distance.
    /// </summary>
    public enum SplitSpacingType
    {
        FixedDistance = 0,
        EqualDistance = 1,
    }
}
