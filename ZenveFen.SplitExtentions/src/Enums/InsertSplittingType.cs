namespace ZenveFen.SplitExtentions.Enums
{
    /// <summary>
    /// How split points treat a span: moved around it, kept through it, or dropped in it.
    /// </summary>
    public enum InsertSplittingType
    {
        Arround,
        Throught,
        DoNotSplit
    }
}
