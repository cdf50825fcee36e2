/*
 * Supplies text values for measured elements: the name of an element's type, or the string value
 * of a parameter looked up by name.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class TypeNameProvider : IValueAsObjectProvider<ElementWithFaceMeasure>, IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        /// <summary>
        /// Returns the type element's name, or an empty string when the element has no resolvable
        /// type.
        /// </summary>
        public object Provide(ElementWithFaceMeasure item)
        {
            var type = item.Element.Document.GetElement(item.Element.GetTypeId());

            return 
                type != null 
                ? type.Name
                : string.Empty;
        }

        /// <summary>
        /// A null element also returns an empty string.
        /// </summary>
        public object Provide(Element element)
        {
            var type = element?.Document.GetElement(element.GetTypeId());

            return
                (type != null)
                ? type.Name
                : string.Empty;
        }

        /// <summary>
        /// Writing is not supported: the value is ignored and false is returned.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            return false;
        }
    }

    public class ParamValueProvider : IValueAsObjectProvider<ElementWithFaceMeasure>
    {
        private Parameter _parameter;

        public ParamValueProvider(Parameter parameter)
        {
            _parameter = parameter;
        }

        public object Provide(ElementWithFaceMeasure item)
        {
            // The parameter is looked up by its definition name on each element, so one stored
            // parameter can serve any element carrying a parameter of the same name. Elements
            // without it give an empty string.
            var param = item.Element.LookupParameter(_parameter.Definition.Name);

            return 
                (param == null) 
                ? string.Empty 
                : param.AsString();
        }
    }
}
