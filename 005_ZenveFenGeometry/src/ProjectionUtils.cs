using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Projecting points.
    /// </summary>
    public static class ProjectionUtils
    {
        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ point)
        {
            var distance = (point - plane.Origin).DotProduct(plane.Normal);
            return point - plane.Normal * distance;
        }

        /// <summary>
        /// The point projected onto the line, taken as endless.
        /// </summary>
        public static XYZ GetPointProjected(Line line, XYZ point)
        {
            XYZ origin = line.GetEndPoint(0);
            XYZ direction = line.Direction.Normalize();
            return origin + direction * (point - origin).DotProduct(direction);
        }
    }
}
