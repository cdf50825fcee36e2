using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The element's parameter of the given name, else the one of its type; null when neither has it.
    /// </summary>
    public class ParameterInstanceOrTypeByParameterNameProvider : IValueProvider<Element, Parameter>
    {
        private readonly string _name;

        public ParameterInstanceOrTypeByParameterNameProvider(string name)
        {
            _name = name;
        }

        public Parameter Provide(Element item)
        {
            return item.GetParameter_InstanceOrType(_name);
        }
    }
}
