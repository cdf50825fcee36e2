using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CommonControls.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// Reads and writes the value of one parameter of an element, or of the element's type (a type's own): text as
    /// text, numbers as numbers. An id reads as the element or category the document gives for it
    /// and is written as an id. An element without the parameter has no value.
    /// </summary>
    public class ParameterValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly Func<Element, Parameter> _parameterLookup;
        private readonly bool _fromType;

        public ParameterValueProvider(Func<Element, Parameter> parameterLookup, bool fromType)
        {
            _parameterLookup = parameterLookup;
            _fromType = fromType;
        }

        public object Provide(Element element)
        {
            var parameter = GetParameter(element);
            if (parameter == null)
            {
                return null;
            }

            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.ElementId:
                    var id = parameter.AsElementId();
                    return (object)element.Document.GetElement(id) ?? element.Document.Settings.Categories.get_Item((BuiltInCategory)id.IntegerValue);
                default:
                    return null;
            }
        }

        public bool SetValue(Element element, object value)
        {
            var parameter = GetParameter(element);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }

            switch (value)
            {
                case string text:
                    return parameter.Set(text);
                case double number:
                    return parameter.Set(number);
                case int integer:
                    return parameter.Set(integer);
                case ElementId id:
                    return parameter.Set(id);
                default:
                    return false;
            }
        }

        private Parameter GetParameter(Element element)
        {
            if (element == null)
            {
                return null;
            }

            var owner = _fromType && !(element is ElementType) ? element.Document?.GetElement(element.GetTypeId()) : element;
            return owner == null ? null : _parameterLookup(owner);
        }
    }
}
