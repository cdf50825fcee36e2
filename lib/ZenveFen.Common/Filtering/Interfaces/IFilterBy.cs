using ZenveFen.Common.ValueConverter.Interfaces;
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

        /// <summary>Turns the criteria as the user writes it into the value as the model holds it.</summary>
        IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        /// <summary>Turns the value as the model holds it into the criteria as the user reads it.</summary>
        IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }
    }
}
