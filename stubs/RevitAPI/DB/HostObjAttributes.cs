// Stand-in for Autodesk.Revit.DB.HostObjAttributes (Revit API): the type of a host object, as a wall type.
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
    }
}
