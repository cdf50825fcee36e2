using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Projecting points.
    /// </summary>
    public static class ProjectionUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The foot of the perpendicular from the point to the plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ point)
        {
            var distance = (point - plane.Origin).DotProduct(plane.Normal);
            return point - plane.Normal * distance;
        }

        /// <summary>The foot of the perpendicular from the point to the plane.</summary>
        public static XYZ PointProjectionOnPlane(this XYZ point, Plane plane)
        {
            return PointProjectionOnPlane(plane, point);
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
            if (Math.Abs(endParameter - startParameter) < LineUtils.ShortCurveTolerance)
                return null;
            return Line.CreateBound(line.Origin + line.Direction * startParameter, line.Origin + line.Direction * endParameter);
        }

        /// <summary>
        /// The line laid onto the plane (its ends projected); null when it stands square to the plane.
        /// </summary>
        public static Line LineProjectationOnPlane(this Plane plane, Line line)
        {
            var start = PointProjectionOnPlane(plane, line.GetEndPoint(0));
            var end = PointProjectionOnPlane(plane, line.GetEndPoint(1));
            return start.DistanceTo(end) < LineUtils.ShortCurveTolerance ? null : Line.CreateBound(start, end);
        }

        /// <summary>
        /// The line laid onto the plane along the direction (its ends moved along it to the plane); along
        /// the plane's normal when the direction lies in the plane.
        /// </summary>
        public static Line LineProjectationOnPlane(Plane plane, Line line, XYZ direction)
        {
            double across = direction.DotProduct(plane.Normal);
            if (Math.Abs(across) < 1e-9)
            {
                return LineProjectationOnPlane(plane, line);
            }

            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            start = start + direction * ((plane.Origin - start).DotProduct(plane.Normal) / across);
            end = end + direction * ((plane.Origin - end).DotProduct(plane.Normal) / across);
            return start.DistanceTo(end) < LineUtils.ShortCurveTolerance ? null : Line.CreateBound(start, end);
        }

        /// <summary>
        /// The curve laid onto the plane: a line by its ends, an arc in a plane parallel to it moved
        /// onto it, an unbound line as an unbound line; any other curve by the line between its projected ends.
        /// </summary>
        public static Curve CurveProjectionOnPlane(Curve curve, Plane plane)
        {
            if (curve is Line line && !line.IsBound)
            {
                var direction = line.Direction - plane.Normal * line.Direction.DotProduct(plane.Normal);
                return direction.GetLength() < Tolerance ? null : Line.CreateUnbound(PointProjectionOnPlane(plane, line.Origin), direction);
            }
            if (curve is Arc arc && arc.Normal.CrossProduct(plane.Normal).GetLength() < Tolerance)
            {
                var shift = PointProjectionOnPlane(plane, arc.Center) - arc.Center;
                return arc.CreateTransformed(Transform.CreateTranslation(shift));
            }
            var start = PointProjectionOnPlane(plane, curve.GetEndPoint(0));
            var end = PointProjectionOnPlane(plane, curve.GetEndPoint(1));
            return start.DistanceTo(end) < LineUtils.ShortCurveTolerance ? null : Line.CreateBound(start, end);
        }

        public static List<Curve> CurvesProjectionOnPlane(Plane plane, List<Curve> curves)
        {
            return curves.Select(x => CurveProjectionOnPlane(x, plane)).Where(x => x != null).ToList();
        }

        /// <summary>The point of the face nearest to the point; null when it has none.</summary>
        public static XYZ GetPointProjected(this Face face, XYZ point)
        {
            return face?.Project(point)?.XYZPoint;
        }
    }
}
