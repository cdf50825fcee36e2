using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class ParameterUtils
    {
        /// <summary>
        /// The element's built-in parameter; null when the element does not have it.
        /// </summary>
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter)
        {
            return element.get_Parameter(builtInParameter);
        }
    }
}
