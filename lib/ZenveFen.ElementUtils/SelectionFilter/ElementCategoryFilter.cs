namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// A selection filter that allows elements of the given categories.
    /// </summary>
    public class ElementCategoryFilter
    {
    }
}
