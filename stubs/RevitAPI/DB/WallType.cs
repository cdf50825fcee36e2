// Stand-in for Autodesk.Revit.DB.WallType (Revit API): the type of a wall.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
    }
}
