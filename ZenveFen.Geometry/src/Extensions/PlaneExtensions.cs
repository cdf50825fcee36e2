using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class PlaneExtensions
    {
        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ Project(this Plane plane, XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }

        /// <summary>
        /// The line projected onto the plane: bound lines by their end points, unbound ones by origin
        /// and direction. Without projectIfBottom, a line that lies wholly below the plane (against
        /// its normal) is given back as it is; so is a line square to the plane, whose projection
        /// is a point (an element seen end-on keeps its direction along the view).
        /// </summary>
        public static Line Project(this Plane plane, Line line, bool projectIfBottom = true)
        {
            if (!projectIfBottom && IsBelow(plane, line) || line.Direction.CrossProduct(plane.Normal).IsZeroLength())
            {
                return line;
            }

            if (!line.IsBound)
            {
                return Line.CreateUnbound(plane.Project(line.Origin), plane.Project(line.Origin + line.Direction) - plane.Project(line.Origin));
            }
            return Line.CreateBound(plane.Project(line.GetEndPoint(0)), plane.Project(line.GetEndPoint(1)));
        }

        /// <summary>
        /// Where the line crosses the plane: within its bounds, or anywhere along it with
        /// asUnbound (an unbound line always so); null when it does not cross or runs parallel.
        /// </summary>
        public static XYZ Intersect(this Plane plane, Curve curve, bool asUnbound = false)
        {
            XYZ start = curve.IsBound ? curve.GetEndPoint(0) : ((Line)curve).Origin;
            XYZ direction = curve.IsBound ? curve.GetEndPoint(1) - start : ((Line)curve).Direction;
            double across = plane.Normal.DotProduct(direction);
            if (System.Math.Abs(across) < 1e-9)
            {
                return null;
            }
            double t = plane.Normal.DotProduct(plane.Origin - start) / across;
            if (!asUnbound && curve.IsBound && (t < -1e-9 || t > 1 + 1e-9))
            {
                return null;
            }
            return start + direction * t;
        }

        /// <summary>
        /// The unbound line where the two planes meet; null when they are parallel.
        /// </summary>
        public static Line Intersect(this Plane plane, Plane other)
        {
            XYZ direction = plane.Normal.CrossProduct(other.Normal);
            if (direction.GetLength() < 1e-9)
            {
                return null;
            }
            double d1 = plane.Normal.DotProduct(plane.Origin);
            double d2 = other.Normal.DotProduct(other.Origin);
            XYZ point = (other.Normal.CrossProduct(direction) * d1 + direction.CrossProduct(plane.Normal) * d2) /
                        direction.DotProduct(direction);
            return Line.CreateUnbound(point, direction.Normalize());
        }

        /// <summary>
        /// The curve projected onto the plane.
        /// </summary>
        public static Curve Project(this Plane plane, Curve curve)
        {
            return curve.CurveProjectionOnPlane(plane);
        }

        private static bool IsBelow(Plane plane, Line line)
        {
            return line.IsBound &&
                (line.GetEndPoint(0) - plane.Origin).DotProduct(plane.Normal) < 0 &&
                (line.GetEndPoint(1) - plane.Origin).DotProduct(plane.Normal) < 0;
        }

        /// <summary>
        /// How far the other plane lies from this one along this one's normal (for parallel
        /// planes, the distance between them).
        /// </summary>
        public static double DistanceTo(this Plane plane, Plane other)
        {
            return plane.GetDistanceBetweenPlanes(other);
        }

        /// <summary>
        /// How far the other plane lies from this one's origin, measured along the direction.
        /// </summary>
        public static double DistanceTo(this Plane plane, Plane other, XYZ direction)
        {
            return System.Math.Abs(other.Normal.DotProduct(other.Origin - plane.Origin) / other.Normal.DotProduct(direction.Normalize()));
        }

        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }
    }
}
