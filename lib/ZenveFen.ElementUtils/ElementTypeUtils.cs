using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class ElementTypeUtils
    {
        /// <summary>
        /// The element's type, as an element of its document; null when it has none.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element)
        {
            return element.Document?.GetElement(element.GetTypeId());
        }
    }
}
