using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class IntersectionUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The point where the bound line really crosses the plane, end points included. Null when
        /// the line is parallel to the plane or would meet it only if extended.
        /// </summary>
        public static XYZ LinePlaneIntersectionRealNotProjection(Plane plane, Line line)
        {
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var startDistance = (start - plane.Origin).DotProduct(plane.Normal);
            var endDistance = (end - plane.Origin).DotProduct(plane.Normal);
            var span = startDistance - endDistance;
            if (Math.Abs(span) <= Tolerance)
                return null;

            var parameter = startDistance / span;
            if (parameter < -Tolerance || parameter > 1 + Tolerance)
                return null;

            return start + (end - start) * parameter;
        }
    }
}
