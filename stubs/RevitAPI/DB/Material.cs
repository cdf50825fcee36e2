// Stand-in for Autodesk.Revit.DB.Material (RevitAPI.dll).
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        private Material(Document document, string name) : base(document)
        {
            Name = name;
        }

        public static ElementId Create(Document document, string name) => new Material(document, name).Id;
    }
}
