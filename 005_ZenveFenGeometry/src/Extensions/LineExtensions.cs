using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class LineExtensions
    {
        /// <summary>
        /// The foot of the perpendicular from the point to the line, taken as unbound.
        /// </summary>
        public static XYZ GetPointProjected(this Line line, XYZ point)
        {
            return ProjectionUtils.GetPointProjected(line, point);
        }
    }
}
