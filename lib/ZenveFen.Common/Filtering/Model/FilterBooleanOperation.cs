namespace ZenveFen.Common.Filtering.Model
{
    /// <summary>
    /// How a filter joins the one before it.
    /// </summary>
    public enum FilterBooleanOperation
    {
        And,
        Or,
    }
}
