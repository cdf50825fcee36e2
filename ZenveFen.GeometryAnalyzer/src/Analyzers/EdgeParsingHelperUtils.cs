using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Points of edges read against a member's bounding planes.
    /// </summary>
    public static class EdgeParsingHelperUtils
    {
        /// <summary>
        /// Sets resultPoint to the point of the curve closest to the member's base point (its BLP,
        /// else the start of its centre line); leaves it as it is when there is neither.
        /// </summary>
        public static void FindClosestPointToTargetPointOnCurve(Curve curve, BoundingPlanes bp, ref XYZ resultPoint)
        {
            XYZ target = bp?.BLP ?? bp?.CenterL?.GetEndPoint(0);
            if (curve != null && target != null)
            {
                resultPoint = curve.Project(target)?.XYZPoint ?? resultPoint;
            }
        }
    }
}
