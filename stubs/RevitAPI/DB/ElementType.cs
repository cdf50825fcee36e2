// Stand-in for Autodesk.Revit.DB.ElementType (RevitAPI.dll): a type that instances take their type parameters from.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        protected ElementType(Document document, string name) : base(document)
        {
            Name = name;
        }
    }
}
