// Stand-in for Autodesk.Revit.DB.WallFoundation (Revit API): a continuous footing under a wall.
namespace Autodesk.Revit.DB
{
    public class WallFoundation : HostObject
    {
    }
}
