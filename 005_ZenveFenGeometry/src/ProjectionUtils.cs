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
        /// The foot of the perpendicular from the point to the line, taken as unbound.
        /// </summary>
        public static XYZ GetPointProjected(Line line, XYZ point)
        {
            return line.Origin + line.Direction * line.Direction.DotProduct(point - line.Origin);
        }
    }
}
