using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueConverter.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ParameterFilters
{
    /// <summary>
    /// Lets an element through when the value read from it meets one of the criteria values, each
    /// converted to the form the value takes before it is compared.
    /// </summary>
    public class ParameterMultiValueFilter : IFilter<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public List<string> Criteria { get; set; } = new List<string>();

        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        public IValueProvider<Element, object> ValueProvider { get; set; }

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        public bool Belongs(Element item)
        {
            object value = ValueProvider.Provide(item);
            return Criteria.Any(criteria => CriteriaComparer.Compare(value, CriteriaValueConverterToApi != null ? CriteriaValueConverterToApi.Convert(criteria) : criteria));
        }

        public void Reset()
        {
        }
    }
}
