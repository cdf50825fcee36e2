namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// Makes the filter that matches the given criteria.
    /// </summary>
    public interface IFilterProvider
    {
        Searching.Filters.IFilter Provide(object criteria);
    }
}
