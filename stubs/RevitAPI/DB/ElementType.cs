// Stand-in for Autodesk.Revit.DB.ElementType (Revit API): the base of element types.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
    }
}
