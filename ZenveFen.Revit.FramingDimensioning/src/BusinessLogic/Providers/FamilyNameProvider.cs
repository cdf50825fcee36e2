using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// Reads the family name of an element's type; empty when the element has no type.
    /// </summary>
    public class FamilyNameProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public object Provide(Element element)
        {
            var type = element?.Document.GetElement(element.GetTypeId()) as ElementType;

            return type != null ? type.FamilyName : string.Empty;
        }

        /// <summary>
        /// Family names are read-only here, so every write is refused.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            return false;
        }
    }
}
