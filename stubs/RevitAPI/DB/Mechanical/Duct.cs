// Stand-in for Autodesk.Revit.DB.Mechanical.Duct (Revit API): a duct along its location curve.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
    }
}
