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

        /// <summary>
        /// The line moved so that its origin (its start, when bound) lies on the point.
        /// </summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            return line.Translate(point - line.Origin, line.IsBound);
        }

        /// <summary>
        /// The line moved by the vector, as an unbound line.
        /// </summary>
        public static Line MoveUnboundBy(this Line line, XYZ vector)
        {
            return line.Translate(vector, false);
        }

        private static Line Translate(this Line line, XYZ vector, bool keepBound)
        {
            if (keepBound)
            {
                return Line.CreateBound(line.GetEndPoint(0) + vector, line.GetEndPoint(1) + vector);
            }
            return Line.CreateUnbound(line.Origin + vector, line.Direction);
        }
    }
}
