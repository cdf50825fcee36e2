using Autodesk.Revit.DB;

namespace ZenveFen.Revit.SortAndCope.Classes
{
    /// <summary>
    /// A parameter of an element, by name, with the value it had when it was recorded.
    /// </summary>
    public class ParameterInfo
    {
        public Element Element;
        public string ParameterName;
        public double Value;

        public ParameterInfo(Element element, string parameterName, double value)
        {
            Element = element;
            ParameterName = parameterName;
            Value = value;
        }
    }
}
