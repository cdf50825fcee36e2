// Stand-in for Autodesk.Revit.DB.ElementTransformUtils (RevitAPI.dll).
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            document.GetElement(elementToMove)?.Translate(translation);
        }
    }
}
