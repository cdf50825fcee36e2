using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileUtilities
    {
        /// <summary>
        /// The point of the profile's curves nearest to the point; with inPlan the distance is
        /// measured in plan (heights left out), so that on an upright profile the point lands on
        /// the side edge beside it. Null for an empty profile.
        /// </summary>
        public static XYZ GetClosestPoint(CurveArray profile, XYZ point, bool inPlan = false)
        {
            XYZ best = null;
            double bestDistance = double.MaxValue;
            foreach (Curve curve in profile?.Cast<Curve>() ?? Enumerable.Empty<Curve>())
            {
                XYZ candidate = inPlan && curve is Line line ? ClosestInPlan(line, point) : curve.Project(point)?.XYZPoint;
                if (candidate == null)
                {
                    continue;
                }
                double distance = inPlan ? PlanDistance(candidate, point) : candidate.DistanceTo(point);
                // Of points equally near in plan, the one nearest in height is taken.
                if (distance < bestDistance - 1e-9 || (inPlan && System.Math.Abs(distance - bestDistance) <= 1e-9 && candidate.DistanceTo(point) < best.DistanceTo(point)))
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }
            return best;
        }

        private static double PlanDistance(XYZ a, XYZ b)
        {
            return new XYZ(a.X - b.X, a.Y - b.Y, 0).GetLength();
        }

        /// <summary>The point of the line nearest in plan to the point (of a line upright in plan, the one nearest in height).</summary>
        private static XYZ ClosestInPlan(Line line, XYZ point)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            var flat = new XYZ(end.X - start.X, end.Y - start.Y, 0);
            double lengthSquared = flat.DotProduct(flat);
            if (lengthSquared < 1e-12)
            {
                return line.Project(point).XYZPoint;
            }
            double t = new XYZ(point.X - start.X, point.Y - start.Y, 0).DotProduct(flat) / lengthSquared;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return start + (end - start) * t;
        }
    }
}
