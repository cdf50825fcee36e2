using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String
{
    /// <summary>
    /// Reads and writes the string value of the parameter that the given provider finds on an
    /// element. Without that parameter, or when it holds no string, it reads null and writes nothing.
    /// </summary>
    public class StringByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly IValueProvider<Element, Parameter> _parameterProvider;

        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            _parameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.StorageType != StorageType.String)
                return null;
            return p.AsString();
        }

        public bool SetValue(Element item, object value)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.IsReadOnly || p.StorageType != StorageType.String)
                return false;
            return p.Set(value as string ?? value?.ToString());
        }
    }
}
