using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Orders curves into a loop that runs clockwise as seen with right to the right and up
    /// upwards, starting at its lowest, then leftmost, point. The curves are chained end to start
    /// (each turned round where needed) where their ends meet within the tolerance, or, including
    /// gaps, to the nearest free end; curves that can't be chained are left out, so a result
    /// shorter than the curves tells that they do not make one loop.
    /// </summary>
    public static class CurvesAnalyzer
    {
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(Document doc, List<Curve> curves, XYZ right, XYZ up,
            double tolerance = 0.0001, bool includeGap = false) =>
            Order(curves, right, up, tolerance, false);

        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(Document doc, List<Curve> curves, XYZ right, XYZ up,
            double tolerance) =>
            Order(curves, right, up, tolerance, true);

        private static List<Curve> Order(List<Curve> curves, XYZ right, XYZ up, double tolerance, bool includeGap)
        {
            var result = new List<Curve>();
            if (curves == null || curves.Count == 0)
            {
                return result;
            }
            XYZ lowestLeft = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .OrderBy(p => System.Math.Round(p.DotProduct(up) / tolerance)).ThenBy(p => p.DotProduct(right)).First();
            var free = curves.ToList();
            XYZ end = lowestLeft;
            while (free.Count > 0)
            {
                Curve next = free.OrderBy(c => System.Math.Min(c.GetEndPoint(0).DistanceTo(end), c.GetEndPoint(1).DistanceTo(end))).First();
                bool reversed = next.GetEndPoint(1).DistanceTo(end) < next.GetEndPoint(0).DistanceTo(end);
                XYZ start = reversed ? next.GetEndPoint(1) : next.GetEndPoint(0);
                if (!includeGap && start.DistanceTo(end) > tolerance)
                {
                    break;
                }
                free.Remove(next);
                Curve placed = reversed ? next.CreateReversed() : next;
                result.Add(placed);
                end = placed.GetEndPoint(1);
            }
            if (SignedArea(result, right, up) > 0)
            {
                result = Enumerable.Reverse(result).Select(c => c.CreateReversed()).ToList();
            }
            return result;
        }

        // Twice the area that the curves enclose, positive when they run counterclockwise.
        private static double SignedArea(List<Curve> loop, XYZ right, XYZ up)
        {
            List<XYZ> points = loop.SelectMany(c => c.Tessellate()).ToList();
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i], b = points[(i + 1) % points.Count];
                area += a.DotProduct(right) * b.DotProduct(up) - b.DotProduct(right) * a.DotProduct(up);
            }
            return area;
        }
    }
}
