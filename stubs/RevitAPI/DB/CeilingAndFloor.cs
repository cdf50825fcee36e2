// Stand-in for Autodesk.Revit.DB.CeilingAndFloor (Revit API).
namespace Autodesk.Revit.DB
{
    public class CeilingAndFloor : HostObject
    {
    }
}
