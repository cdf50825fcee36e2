using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueConverter.Implementations;
using ZenveFen.Common.ValueConverter.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// The "None" choice of a filter: it reads no value and lets every item through.
    /// </summary>
    public class EmptyFilterBy<TItem, TParameter> : IFilterBy<TItem, TParameter, object>
    {
        public string Name { get; set; } = "None";

        public string Guid { get; set; } = "00000000-0000-0000-0000-000000000000";

        public IValueGeterAndSetter<TItem, TParameter, object> ValueProvider { get; set; } = new EmptyValueProvider<TItem, TParameter, object>();

        /// <summary>The criteria is taken as it is written.</summary>
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; } = new EmptyValueConverter();

        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; } = new EmptyValueConverter();

        public bool Belongs(TItem item)
        {
            return true;
        }

        public void Reset()
        {
        }
    }
}
