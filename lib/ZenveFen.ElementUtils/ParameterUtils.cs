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

        /// <summary>
        /// False when the element has no such parameter or it refuses the value.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, int value)
        {
            var parameter = element.get_Parameter(builtInParameter);
            return parameter != null && parameter.Set(value);
        }

        /// <summary>
        /// 0 when the element has no such parameter.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter)
        {
            return element.get_Parameter(builtInParameter)?.AsDouble() ?? 0;
        }
    }
}
