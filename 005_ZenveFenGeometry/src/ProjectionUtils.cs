using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class ProjectionUtils
    {
        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ point)
        {
            var normal = plane.Normal.Normalize();
            return point - normal * normal.DotProduct(point - plane.Origin);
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
