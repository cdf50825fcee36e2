using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueConverter.Implementations;
using ZenveFen.Common.ValueConverter.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CommonControls.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// A filter by the value of a parameter; an element belongs when the value can be read from it.
    /// </summary>
    public class ParameterFilterBy : IFilterBy<Element, Parameter, object>
    {
        public ParameterFilterBy(string guid, string name, IValueGeterAndSetter<Element, Parameter, object> valueProvider)
        {
            Guid = guid;
            Name = name;
            ValueProvider = valueProvider;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        /// <summary>The criteria is taken as it is written.</summary>
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; } = new EmptyValueConverter();

        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; } = new EmptyValueConverter();

        public bool Belongs(Element item)
        {
            return ValueProvider.Provide(item) != null;
        }

        public void Reset()
        {
        }
    }
}
