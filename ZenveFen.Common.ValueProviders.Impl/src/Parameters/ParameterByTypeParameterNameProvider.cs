using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The parameter of the given name on the element's type; null when the element has no type or
    /// the type has no such parameter.
    /// </summary>
    public class ParameterByTypeParameterNameProvider : IValueProvider<Element, Parameter>
    {
        private readonly string _name;

        public ParameterByTypeParameterNameProvider(string name)
        {
            _name = name;
        }

        public Parameter Provide(Element item)
        {
            ElementId typeId = item?.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
                return null;
            return item.Document?.GetElement(typeId)?.LookupParameter(_name);
        }
    }
}
