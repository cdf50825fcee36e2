using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The element's own parameter of the given name; null when it has none.
    /// </summary>
    public class ParameterByParameterNameProvider : IValueProvider<Element, Parameter>
    {
        private readonly string _name;

        public ParameterByParameterNameProvider(string name)
        {
            _name = name;
        }

        public Parameter Provide(Element item)
        {
            return item?.LookupParameter(_name);
        }
    }
}
