/*
 * Value provider that returns, for each element given, the one built-in parameter fixed at
 * construction.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The element's built-in parameter; null when it has none.
    /// </summary>
    public class ParameterByBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _builtInParameter;

        public ParameterByBuiltInProvider(BuiltInParameter builtInParameter)
        {
            _builtInParameter = builtInParameter;
        }

        public Parameter Provide(Element item)
        {
            // A null element gives null without any Revit call.
            return item?.get_Parameter(_builtInParameter);
        }
    }
}
