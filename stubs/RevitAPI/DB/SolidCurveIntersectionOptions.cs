// Stand-in for Autodesk.Revit.DB.SolidCurveIntersectionOptions (Revit API): the options of Solid.IntersectWithCurve.
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; } = SolidCurveIntersectionMode.CurveSegmentsInside;
    }
}
