// Stand-in for Autodesk.Revit.DB.Reference (RevitAPI.dll): a reference to an element.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element.Id;
        }

        public ElementId ElementId { get; }
    }
}
