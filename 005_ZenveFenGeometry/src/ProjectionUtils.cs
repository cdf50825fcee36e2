using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Projecting points.
    /// </summary>
    public static class ProjectionUtils
    {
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
