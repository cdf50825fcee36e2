// Stand-in for Autodesk.Revit.DB.ParameterValueProvider (Revit API): gives a filter rule the value of a
// parameter of the element tested.
namespace Autodesk.Revit.DB
{
    public class ParameterValueProvider
    {
        public ParameterValueProvider(ElementId parameter)
        {
            Parameter = parameter;
        }

        public ElementId Parameter { get; set; }

        /// <summary>Stand-in: the element's parameter of that id; null when it has none.</summary>
        internal Parameter GetParameter(Element element) =>
            System.Linq.Enumerable.FirstOrDefault(element.Parameters, p => p.Id == Parameter);
    }
}
