using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Integer
{
    /// <summary>
    /// Reads and writes the int value of the parameter that the given provider finds on an
    /// element. Without that parameter, or when it holds no int, it reads null and writes nothing.
    /// </summary>
    public class IntegerByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly IValueProvider<Element, Parameter> _parameterProvider;

        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            _parameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.StorageType != StorageType.Integer)
                return null;
            return p.AsInteger();
        }

        public bool SetValue(Element item, object value)
        {
            Parameter p = _parameterProvider.Provide(item);
            if (p == null || p.IsReadOnly || p.StorageType != StorageType.Integer)
                return false;
            return p.Set(Convert.ToInt32(value));
        }
    }
}
