// Stand-in for Autodesk.Revit.DB.Instance (Revit API): the base of elements placed as instances.
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
    }
}
