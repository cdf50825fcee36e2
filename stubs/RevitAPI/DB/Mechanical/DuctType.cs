// Stand-in for Autodesk.Revit.DB.Mechanical.DuctType (Revit API): the type of ducts.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctType : ElementType
    {
    }
}
