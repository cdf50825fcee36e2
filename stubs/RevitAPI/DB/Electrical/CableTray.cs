// Stand-in for Autodesk.Revit.DB.Electrical.CableTray (Revit API): a cable tray along its location curve.
namespace Autodesk.Revit.DB.Electrical
{
    public class CableTray : MEPCurve
    {
    }
}
