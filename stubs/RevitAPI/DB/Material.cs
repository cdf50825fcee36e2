// Stand-in for Autodesk.Revit.DB.Material (Revit API).
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public static ElementId Create(Document document, string name) => document.AddElement(new Material { Name = name });
    }
}
