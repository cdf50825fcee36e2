using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Projecting points.
    /// </summary>
    public static class ProjectionUtils
    {
        private const double Tolerance = 1e-6;
        private const double ShortCurveTolerance = 1.0 / 256.0;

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

        /// <summary>
        /// The point of the curve, taken as unbound, nearest to the point: for a line the foot of
        /// the perpendicular, for an arc the point of its full circle.
        /// </summary>
        public static XYZ GetPointProjected(this Curve curve, XYZ point)
        {
            if (curve is Line line)
                return GetPointProjected(line, point);
            var unbound = curve.Clone();
            unbound.MakeUnbound();
            return unbound.Project(point)?.XYZPoint;
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the curve, or null when the curve is
        /// bound and no perpendicular from the point meets it between its ends.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(Curve curve, XYZ point)
        {
            var projection = curve.Project(point);
            var tangent = curve.ComputeDerivatives(projection.Parameter, false).BasisX.Normalize();
            if (Math.Abs((point - projection.XYZPoint).DotProduct(tangent)) > Tolerance)
                return null;
            return projection.XYZPoint;
        }

        /// <summary>
        /// The curve's ends projected onto the line, as a line in the curve's order. A bound line
        /// keeps only the part within its ends; null when nothing of it is left.
        /// </summary>
        public static Line LineProjectationOnLine(this Curve curve, Line line)
        {
            var startParameter = line.Direction.DotProduct(curve.GetEndPoint(0) - line.Origin);
            var endParameter = line.Direction.DotProduct(curve.GetEndPoint(1) - line.Origin);
            if (line.IsBound)
            {
                startParameter = Math.Max(line.GetEndParameter(0), Math.Min(line.GetEndParameter(1), startParameter));
                endParameter = Math.Max(line.GetEndParameter(0), Math.Min(line.GetEndParameter(1), endParameter));
            }
            if (Math.Abs(endParameter - startParameter) < ShortCurveTolerance)
                return null;
            return Line.CreateBound(line.Origin + line.Direction * startParameter, line.Origin + line.Direction * endParameter);
        }
    }
}
