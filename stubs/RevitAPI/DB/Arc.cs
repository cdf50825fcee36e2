// Stand-in for Autodesk.Revit.DB.Arc (Revit API): a circular arc about Center in the plane of XDirection and
// YDirection; the raw parameter is the angle from XDirection, counterclockwise towards YDirection.
using System;
using System.Collections.Generic;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
            Normal = xDirection.CrossProduct(yDirection).Normalize();
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal { get; }

        /// <summary>The arc from startAngle to endAngle; the axes must be perpendicular unit vectors.</summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0) throw new ArgumentsInconsistentException("The radius must be positive.");
            if (endAngle <= startAngle) throw new ArgumentsInconsistentException("The end angle must exceed the start angle.");
            if (Math.Abs(xAxis.DotProduct(yAxis)) > 1e-9) throw new ArgumentsInconsistentException("The axes are not perpendicular.");
            Arc arc = new Arc(center, radius, xAxis.Normalize(), yAxis.Normalize());
            arc.MakeBound(startAngle, endAngle);
            return arc;
        }

        /// <summary>The arc from end0 to end1 that passes through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ u = end1 - end0, v = pointOnArc - end0, w = u.CrossProduct(v);
            if (w.GetLength() < 1e-9) throw new ArgumentsInconsistentException("The points lie on one line.");
            XYZ center = end0 + (v.CrossProduct(w) * u.DotProduct(u) + w.CrossProduct(u) * v.DotProduct(v)) / (2 * w.DotProduct(w));
            XYZ normal = v.CrossProduct(u).Normalize();
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.CrossProduct(x);
            double AngleOf(XYZ p)
            {
                double a = Math.Atan2((p - center).DotProduct(y), (p - center).DotProduct(x));
                return a < 0 ? a + 2 * Math.PI : a;
            }
            return Create(center, end0.DistanceTo(center), 0, AngleOf(end1), x, y);
        }

        protected override XYZ EvaluateRaw(double parameter) =>
            Center + XDirection * (Radius * Math.Cos(parameter)) + YDirection * (Radius * Math.Sin(parameter));

        public override double Length => IsBound ? Radius * (EndParameter - StartParameter) : 2 * Math.PI * Radius;

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - Center;
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection));
            while (IsBound && angle < StartParameter) angle += 2 * Math.PI;
            if (IsBound && angle > EndParameter)
            {
                // Outside the arc: the nearer end.
                double toStart = EvaluateRaw(StartParameter).DistanceTo(point), toEnd = EvaluateRaw(EndParameter).DistanceTo(point);
                angle = toStart <= toEnd ? StartParameter : EndParameter;
            }
            XYZ nearest = EvaluateRaw(angle);
            return new IntersectionResult(nearest, angle, nearest.DistanceTo(point));
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            // This always throws, whereas the Revit API's Arc.Intersect computes the intersection
            // with the other curve and reports it through the result array.
            throw new NotSupportedException("The stand-in does not intersect arcs.");
        }

        public override Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double angle = normalized ? ComputeRawParameter(parameter) : parameter;
            double scale = normalized && IsBound ? EndParameter - StartParameter : 1;
            Transform derivatives = Transform.Identity;
            derivatives.Origin = EvaluateRaw(angle);
            derivatives.BasisX = (XDirection * (-Radius * Math.Sin(angle)) + YDirection * (Radius * Math.Cos(angle))) * scale;
            derivatives.BasisY = (XDirection * (-Radius * Math.Cos(angle)) + YDirection * (-Radius * Math.Sin(angle))) * (scale * scale);
            derivatives.BasisZ = XYZ.Zero;
            return derivatives;
        }

        public override Curve Clone()
        {
            Arc arc = new Arc(Center, Radius, XDirection, YDirection);
            if (IsBound) arc.MakeBound(StartParameter, EndParameter);
            return arc;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            Arc arc = new Arc(transform.OfPoint(Center), Radius, transform.OfVector(XDirection), transform.OfVector(YDirection));
            if (IsBound) arc.MakeBound(StartParameter, EndParameter);
            return arc;
        }

        /// <summary>
        /// The concentric arc over the same angles; the tangent crossed with a reference vector along the
        /// normal points away from the centre, so a positive distance then widens the arc.
        /// </summary>
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            double along = referenceVector.Normalize().DotProduct(Normal);
            if (Math.Abs(along) < 1e-9) throw new ArgumentsInconsistentException("The reference vector is not normal to the arc.");
            double radius = Radius + (along > 0 ? offsetDist : -offsetDist);
            if (radius <= 0) throw new ArgumentsInconsistentException("The offset leaves no arc.");
            Arc arc = new Arc(Center, radius, XDirection, YDirection);
            if (IsBound) arc.MakeBound(StartParameter, EndParameter);
            return arc;
        }

        public override Curve CreateReversed()
        {
            // The same points run the other way: mirror the Y axis and the angles.
            Arc arc = new Arc(Center, Radius, XDirection, YDirection.Negate());
            if (IsBound) arc.MakeBound(-EndParameter, -StartParameter);
            return arc;
        }

        /// <summary>Points along the arc, no further apart than 5 degrees.</summary>
        public override IList<XYZ> Tessellate()
        {
            if (!IsBound) throw new InvalidOperationException("The curve is unbound.");
            int segments = Math.Max(1, (int)Math.Ceiling((EndParameter - StartParameter) / (Math.PI / 36)));
            List<XYZ> points = new List<XYZ>();
            for (int i = 0; i <= segments; i++)
                points.Add(EvaluateRaw(StartParameter + (EndParameter - StartParameter) * i / segments));
            return points;
        }
    }
}
