// Stand-in for Autodesk.Revit.DB.ElementType (Revit API): the type of elements.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public virtual string FamilyName { get; set; } = string.Empty;
    }
}
