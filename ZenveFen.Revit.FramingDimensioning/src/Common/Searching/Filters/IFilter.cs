using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters
{
    /// <summary>
    /// A filter of values of any type, as the filter providers make them.
    /// </summary>
    public interface IFilter : IFilter<object>
    {
    }
}
