using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Reads a profile from loose curves (e.g. a face's edges): chains them into closed loops, takes the
    /// widest loop as the contour and the others as its openings, and bounds it along the vectors.
    /// </summary>
    public static class ProfileByVectorsAnalyzer
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The profile of the curves in the plane, measured along pv; with projectOnPlane the curves
        /// are first moved square onto the plane. Edges given twice (shared by two faces) drop out.
        /// Null when the curves close no loop.
        /// </summary>
        public static ProfileByVectors GetProfileByVectors(List<Curve> curves, Plane plane, PositionVectors pv, bool projectOnPlane = false)
        {
            var free = new List<Curve>();
            foreach (var curve in curves.Where(c => c != null))
            {
                var c = projectOnPlane ? ProjectionUtils.CurveProjectionOnPlane(curve, plane) : curve;
                if (c == null)
                {
                    continue;
                }
                var twin = free.FirstOrDefault(f => f.IsCurvesEqualAnyDirection(c, 1e-4));
                if (twin != null)
                {
                    free.Remove(twin);
                }
                else
                {
                    free.Add(c);
                }
            }
            var loops = new List<List<Curve>>();
            while (free.Count > 0)
            {
                var loop = new List<Curve> { free[0] };
                free.RemoveAt(0);
                while (!loop.Last().GetEndPoint(1).IsAlmostEqualTo(loop[0].GetEndPoint(0), 1e-4))
                {
                    var end = loop.Last().GetEndPoint(1);
                    var next = free.FirstOrDefault(f => f.GetEndPoint(0).IsAlmostEqualTo(end, 1e-4) || f.GetEndPoint(1).IsAlmostEqualTo(end, 1e-4));
                    if (next == null)
                    {
                        break;
                    }
                    free.Remove(next);
                    loop.Add(next.GetEndPoint(0).IsAlmostEqualTo(end, 1e-4) ? next : next.CreateReversed());
                }
                if (loop.Last().GetEndPoint(1).IsAlmostEqualTo(loop[0].GetEndPoint(0), 1e-4))
                {
                    loops.Add(loop);
                }
            }
            if (loops.Count == 0)
            {
                return null;
            }
            var outer = loops.OrderByDescending(l => Extent(l, pv.Right) * Extent(l, pv.Top)).First();
            var bp = BoundingPlanes.Create(outer.SelectMany(c => c.Tessellate()).Select(p => ProjectionUtils.PointProjectionOnPlane(plane, p)).ToList(),
                FrameVectorBase.Create(pv.Front, pv.Right, pv.Top));
            return new ProfileByVectors
            {
                P = plane,
                BP = bp,
                PV = pv,
                ContourLoop = outer,
                InnerClosedLoops = loops.Where(l => l != outer).ToList()
            };
        }

        /// <summary>
        /// Closes the gaps between following curves of each loop: a line is drawn anew from its start
        /// to the start of the next curve.
        /// </summary>
        public static void MakeCurvesContiguous(this ProfileByVectors profile)
        {
            profile.ContourLoop = Contiguous(profile.ContourLoop);
            profile.InnerClosedLoops = profile.InnerClosedLoops.Select(Contiguous).ToList();
        }

        private static List<Curve> Contiguous(List<Curve> loop)
        {
            var result = new List<Curve>();
            for (int i = 0; i < loop.Count; i++)
            {
                var start = loop[i].GetEndPoint(0);
                var nextStart = loop[(i + 1) % loop.Count].GetEndPoint(0);
                result.Add(loop[i] is Line && !loop[i].GetEndPoint(1).IsAlmostEqualTo(nextStart, Tolerance) && start.DistanceTo(nextStart) > Tolerance
                    ? Line.CreateBound(start, nextStart)
                    : loop[i]);
            }
            return result;
        }

        private static double Extent(List<Curve> loop, XYZ direction)
        {
            var values = loop.SelectMany(c => c.Tessellate()).Select(p => p.DotProduct(direction)).ToList();
            return values.Max() - values.Min();
        }
    }
}
