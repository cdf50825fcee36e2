// Stand-in for Autodesk.Revit.DB.SolidCurveIntersectionMode (Revit API): which pieces of a curve a
// solid-curve intersection gives.
namespace Autodesk.Revit.DB
{
    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside = 0,
        CurveSegmentsOutside = 1,
    }
}
