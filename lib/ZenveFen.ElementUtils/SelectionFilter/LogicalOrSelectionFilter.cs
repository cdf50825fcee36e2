namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows what any of its selection filters allows.
    /// </summary>
    public class LogicalOrSelectionFilter
    {
    }
}
