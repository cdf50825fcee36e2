// Stand-in for Autodesk.Revit.DB.DirectShape (Revit API): an element of a given category.
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            var directShape = new DirectShape { Category = new Category((BuiltInCategory)categoryId.IntegerValue) };
            document.AddElement(directShape);
            return directShape;
        }
    }
}
