using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.LinesAndPlanesDividers
{
    /// <summary>
    /// Finds where lines run on along one line.
    /// </summary>
    public static class ConnectedCurvesExtensions
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The points where one line ends and a parallel one goes on from it the other way, so the
        /// two lie end to end on one line; each point once. Lines that overlap give none.
        /// </summary>
        public static List<XYZ> CollectAllConnectionPointsFromConnectedParallelCurves(this List<Curve> curves)
        {
            var points = new List<XYZ>();
            List<Line> lines = curves.OfType<Line>().ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = i + 1; j < lines.Count; j++)
                {
                    if (!lines[i].Direction.IsParallel(lines[j].Direction))
                    {
                        continue;
                    }
                    foreach (int a in new[] { 0, 1 })
                    {
                        foreach (int b in new[] { 0, 1 })
                        {
                            XYZ point = lines[i].GetEndPoint(a);
                            if (point.IsTwoPointsEqualByDoubleComparison(lines[j].GetEndPoint(b), Tolerance) &&
                                (lines[i].GetEndPoint(1 - a) - point).DotProduct(lines[j].GetEndPoint(1 - b) - point) < 0 &&
                                !points.Any(p => p.IsTwoPointsEqualByDoubleComparison(point, Tolerance)))
                            {
                                points.Add(point);
                            }
                        }
                    }
                }
            }
            return points;
        }
    }
}
