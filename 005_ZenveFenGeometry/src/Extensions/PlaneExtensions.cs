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
        /// its normal) is given back as it is.
        /// </summary>
        public static Line Project(this Plane plane, Line line, bool projectIfBottom = true)
        {
            if (!projectIfBottom && IsBelow(plane, line))
            {
                return line;
            }

            if (!line.IsBound)
            {
                return Line.CreateUnbound(plane.Project(line.Origin), plane.Project(line.Origin + line.Direction) - plane.Project(line.Origin));
            }
            return Line.CreateBound(plane.Project(line.GetEndPoint(0)), plane.Project(line.GetEndPoint(1)));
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

        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }
    }
}
