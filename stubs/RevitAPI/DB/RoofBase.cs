// Stand-in for Autodesk.Revit.DB.RoofBase (Revit API).
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
    }
}
