using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Filtering.Interfaces
{
    /// <summary>
    /// A filter by one value of the items (read through a parameter of type TParameter): its name
    /// and Guid tell which value, its value provider reads it.
    /// </summary>
    public interface IFilterBy<TItem, TParameter, TValue> : IFilter<TItem>
    {
        IValueGeterAndSetter<TItem, TParameter, TValue> ValueProvider { get; set; }
    }
}
