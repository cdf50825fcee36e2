// Stand-in for Autodesk.Revit.DB.DirectShape (RevitAPI.dll): an element of a given category.
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        private DirectShape(Document document, ElementId categoryId) : base(document)
        {
            CategoryId = categoryId;
        }

        public static DirectShape CreateElement(Document document, ElementId categoryId) => new DirectShape(document, categoryId);

        public ElementId CategoryId { get; }
    }
}
