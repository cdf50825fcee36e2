namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// A selection filter that can be put inside another one.
    /// </summary>
    public class NestedSelectionFilter
    {
    }
}
