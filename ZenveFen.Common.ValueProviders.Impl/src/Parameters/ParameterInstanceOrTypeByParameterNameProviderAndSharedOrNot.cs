using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The element's shared (or, with isShared false, not shared) parameter of the given name, else
    /// that of its type; null when neither has one of that kind.
    /// </summary>
    public class ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly ParameterByParameterNameProviderAndSharedOrNot _provider;

        public ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot(string name, bool isShared = true)
        {
            _provider = new ParameterByParameterNameProviderAndSharedOrNot(name, isShared);
        }

        public Parameter Provide(Element item)
        {
            return _provider.Provide(item) ?? _provider.Provide(item?.Document?.GetElement(item.GetTypeId()));
        }
    }
}
