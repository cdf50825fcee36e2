using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The element's own parameter of the given name that is shared (or, with isShared false, not
    /// shared); null when it has none of that kind.
    /// </summary>
    public class ParameterByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly string _name;
        private readonly bool _isShared;

        public ParameterByParameterNameProviderAndSharedOrNot(string name, bool isShared = true)
        {
            _name = name;
            _isShared = isShared;
        }

        public Parameter Provide(Element item)
        {
            return item?.Parameters.FirstOrDefault(p => p.Definition.Name == _name && p.IsShared == _isShared);
        }
    }
}
