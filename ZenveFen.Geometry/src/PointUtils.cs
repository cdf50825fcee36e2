using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Comparing points.
    /// </summary>
    public static class PointUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Returns defaultValue when either point is missing.
        /// </summary>
        public static double GetDistance(this XYZ point1, XYZ point2, double defaultValue)
        {
            if (point1 == null || point2 == null)
                return defaultValue;
            return point1.DistanceTo(point2);
        }

        /// <summary>
        /// The point that lies farthest along both directions together (a box's corner towards
        /// them); null when there are no points.
        /// </summary>
        public static XYZ FindPoint(List<XYZ> points, XYZ direction1, XYZ direction2) =>
            points?.OrderByDescending(p => p.DotProduct(direction1) + p.DotProduct(direction2)).FirstOrDefault();

        /// <summary>
        /// The points ordered by the angle at which they lie round their centroid, turning about
        /// the normal from the direction (0 to a full turn).
        /// </summary>
        public static List<XYZ> OrderPointsByCentroid(this List<XYZ> points, XYZ normal, XYZ direction)
        {
            XYZ centroid = points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count;
            return points.OrderBy(p =>
            {
                XYZ offset = p - centroid;
                offset = offset - normal * offset.DotProduct(normal);
                return offset.IsZeroLength() ? 0 : direction.AngleOnPlaneTo(offset, normal);
            }).ToList();
        }

        /// <summary>How far apart the points lie.</summary>
        public static double GetDistance(this XYZ point1, XYZ point2)
        {
            return point1.DistanceTo(point2);
        }

        public static bool IsTwoPointsEqual(this XYZ point1, XYZ point2)
        {
            return point1 != null && point2 != null && point1.IsAlmostEqualTo(point2, Tolerance);
        }

        /// <summary>
        /// True when, beside the point's own place, another of the points lies within the
        /// tolerance of it measured along the direction.
        /// </summary>
        public static bool IsInsideTolerance(XYZ point, double tolerance, XYZ direction, List<XYZ> points)
        {
            return points.Count(p => Math.Abs((p - point).DotProduct(direction)) <= tolerance) > 1;
        }

        /// <summary>
        /// How far apart the points lie measured along the direction, without sign.
        /// </summary>
        public static double GetDistance(this XYZ point1, XYZ point2, XYZ direction)
        {
            return Math.Abs((point2 - point1).DotProduct(direction.Normalize()));
        }

        /// <summary>
        /// As the distance along the direction; the default when a point or the direction is missing.
        /// </summary>
        public static double GetDistance(this XYZ point1, XYZ point2, XYZ direction, double defaultValue)
        {
            return point1 == null || point2 == null || direction == null ? defaultValue : GetDistance(point1, point2, direction);
        }

        /// <summary>How far the points reach along the vector: from the first of them to the last; 0 for none.</summary>
        public static double GetDimensionInVector(this List<XYZ> points, XYZ vector)
        {
            if (points == null || points.Count == 0)
            {
                return 0;
            }
            var along = points.Select(p => p.DotProduct(vector.Normalize())).ToList();
            return along.Max() - along.Min();
        }

        /// <summary>
        /// The point halfway between the two.
        /// </summary>
        public static XYZ GetMiddlePoint(this XYZ point1, XYZ point2)
        {
            return (point1 + point2) / 2;
        }

        /// <summary>The point in the middle of the points (their average); null without points.</summary>
        public static XYZ GetMiddlePoint(this List<XYZ> points)
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }
            return GetMeanPoint(points);
        }

        /// <summary>The points, each once: a point equal to one before it is left out.</summary>
        public static List<XYZ> GetDistinctPoints(this List<XYZ> points)
        {
            var distinct = new List<XYZ>();
            foreach (var point in points)
            {
                if (!distinct.Any(p => p.IsTwoPointsEqual(point)))
                {
                    distinct.Add(point);
                }
            }
            return distinct;
        }

        /// <summary>How far the second point lies from the first along the vector; negative when it lies back.</summary>
        public static double GetDistanceInVerctorWithSign(this XYZ point1, XYZ point2, XYZ vector)
        {
            return (point2 - point1).DotProduct(vector.Normalize());
        }

        /// <summary>How far the second point lies from the first along the vector; negative when it lies back.</summary>
        public static double GetDistanceWithSign(this XYZ point1, XYZ point2, XYZ vector)
        {
            return GetDistanceInVerctorWithSign(point1, point2, vector);
        }

        /// <summary>
        /// The length along the destination direction whose extent along the source direction is
        /// the distance (a line leaning away from the source direction is longer). Perpendicular
        /// directions keep the distance.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVector(this double distance, XYZ source, XYZ destination)
        {
            var cos = Math.Abs(source.Normalize().DotProduct(destination.Normalize()));
            return cos < Tolerance ? distance : distance / cos;
        }

        /// <summary>
        /// The rise that a length taken along the source direction gains across it when followed
        /// along the destination direction instead (distance times the tangent of the angle between
        /// them): a flat pair gives 0.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(this double distance, XYZ source, XYZ destination)
        {
            var cos = Math.Min(1.0, Math.Abs(source.Normalize().DotProduct(destination.Normalize())));
            return distance * Math.Tan(Math.Acos(cos));
        }

        /// <summary>
        /// The extent along the destination direction of a length taken along the source
        /// direction (a sloped line's horizontal span).
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(this double distance, XYZ source, XYZ destination)
        {
            return distance * Math.Abs(source.Normalize().DotProduct(destination.Normalize()));
        }

        /// <summary>
        /// The point with its Z replaced (by 0 when none is given: the point seen from above).
        /// </summary>
        public static XYZ GetXYZWithZ(this XYZ point, double z = 0)
        {
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>
        /// The distance of the points seen from above (their Z left out).
        /// </summary>
        public static double Get2DDistance(this XYZ point1, XYZ point2)
        {
            return GetXYZWithZ(point1, 0).DistanceTo(GetXYZWithZ(point2, 0));
        }

        /// <summary>
        /// Of the candidates, the one nearest to the point.
        /// </summary>
        public static XYZ GetClossetPointTo(XYZ point, IEnumerable<XYZ> candidates)
        {
            return candidates.Where(x => x != null).OrderBy(x => x.DistanceTo(point)).FirstOrDefault();
        }

        /// <summary>
        /// The mean of the points.
        /// </summary>
        public static XYZ GetMeanPoint(List<XYZ> points)
        {
            return new XYZ(points.Average(x => x.X), points.Average(x => x.Y), points.Average(x => x.Z));
        }

        /// <summary>The outline from the least to the greatest coordinates of the points.</summary>
        public static Outline GetOutlineFromPoints(this IEnumerable<XYZ> points)
        {
            return new Outline(GetXYZMinFromMany(points), GetXYZMaxFromMany(points));
        }

        /// <summary>
        /// The corner of the points' box with the smallest coordinates.
        /// </summary>
        public static XYZ GetXYZMinFromMany(this IEnumerable<XYZ> points)
        {
            return new XYZ(points.Min(x => x.X), points.Min(x => x.Y), points.Min(x => x.Z));
        }

        /// <summary>
        /// The corner of the points' box with the largest coordinates.
        /// </summary>
        public static XYZ GetXYZMaxFromMany(this IEnumerable<XYZ> points)
        {
            return new XYZ(points.Max(x => x.X), points.Max(x => x.Y), points.Max(x => x.Z));
        }

        /// <summary>
        /// True when the point lies on the face within the tolerance.
        /// </summary>
        public static bool IsPointOnFace(this Face face, XYZ point, double tolerance)
        {
            var projection = face?.Project(point);
            return projection != null && projection.Distance <= tolerance;
        }
    

        /// <summary>
        /// The points ordered along the direction, from the one farthest back to the one farthest
        /// ahead.
        /// </summary>
        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ direction)
        {
            return points.OrderBy(p => p.DotProduct(direction)).ToList();
        }

        /// <summary>
        /// The distance of the point from the plane, positive on the side its normal points to.
        /// </summary>
        public static double GetDistanceToPlaneWithSign(Plane plane, XYZ point)
        {
            return (point - plane.Origin).DotProduct(plane.Normal.Normalize());
        }

        /// <summary>
        /// 1 when the point lies on the side the plane's normal points to, -1 on the other side, 0 on it.
        /// </summary>
        public static int PointSideOfPlane(this Plane plane, XYZ point)
        {
            double distance = GetDistanceToPlaneWithSign(plane, point);
            return Math.Abs(distance) < 1e-9 ? 0 : Math.Sign(distance);
        }

        public static XYZ GetNearestPoint(this XYZ point, IEnumerable<XYZ> points)
        {
            return GetClossetPointTo(point, points);
        }
}
}
