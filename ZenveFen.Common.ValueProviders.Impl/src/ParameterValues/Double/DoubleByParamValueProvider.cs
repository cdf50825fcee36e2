using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double
{
    /// <summary>
    /// Reads and writes the double value of the parameter that the given provider finds on an
    /// element. Without that parameter, or when it holds no double, it reads null and writes nothing.
    /// </summary>
    public class DoubleByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly IValueProvider<Element, Parameter> _parameterProvider;

        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            _parameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.StorageType != StorageType.Double)
                return null;
            return p.AsDouble();
        }

        public bool SetValue(Element item, object value)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.IsReadOnly || p.StorageType != StorageType.Double)
                return false;
            return p.Set(Convert.ToDouble(value));
        }
    }
}
