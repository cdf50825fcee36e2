namespace ZenveFen.SplitExtentions.Enums
{
    /// <summary>
    /// The kind of element a span along a host comes from. Mixed is the shared part of two spans of
    /// different kinds.
    /// </summary>
    public enum InsertCategory
    {
        Door,
        Window,
        Generic,
        System,
        Other,
        Mixed
    }
}
