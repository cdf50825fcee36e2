// Stand-in for Autodesk.Revit.DB.Line (Revit API): a straight line through Origin along the unit Direction;
// the raw parameter is the distance from Origin.
using System;
using System.Collections.Generic;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>The shortest curve Revit makes (in feet), as Application.ShortCurveTolerance.</summary>
        internal const double ShortCurveTolerance = 0.00256026455729167;
        private const double Tolerance = 1.0e-9;

        private Line(XYZ origin, XYZ direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public XYZ Origin { get; }
        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance) throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            Line line = new Line(endpoint1, endpoint2.Subtract(endpoint1).Divide(length));
            line.MakeBound(0, length);
            return line;
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength()) throw new ArgumentsInconsistentException("The direction is zero length.");
            return new Line(origin, direction.Normalize());
        }

        protected override XYZ EvaluateRaw(double parameter) => Origin.Add(Direction.Multiply(parameter));

        public override double Length => IsBound ? EndParameter - StartParameter : double.PositiveInfinity;

        private double ParameterOf(XYZ point) => point.Subtract(Origin).DotProduct(Direction);

        private double Clamp(double parameter) =>
            IsBound ? Math.Max(StartParameter, Math.Min(EndParameter, parameter)) : parameter;

        public override IntersectionResult Project(XYZ point)
        {
            double parameter = Clamp(ParameterOf(point));
            XYZ nearest = EvaluateRaw(parameter);
            return new IntersectionResult(nearest, parameter, nearest.DistanceTo(point));
        }

        /// <summary>
        /// Line with line only. Crossing or touching in one point: Overlap, with the point. Collinear
        /// with a common stretch: Equal, Subset (this lies within the other), Superset, or Overlap for
        /// a partial stretch. Otherwise Disjoint.
        /// </summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            Line other = curve as Line;
            // Any other kind of curve throws in this stub, unlike Revit, which also intersects a
            // line with arcs and other curves.
            if (other == null) throw new NotSupportedException("The stand-in intersects lines with lines only.");

            XYZ cross = Direction.CrossProduct(other.Direction);
            if (cross.GetLength() < Tolerance)
            {
                if (other.Origin.Subtract(Origin).CrossProduct(Direction).GetLength() > ShortCurveTolerance)
                    return SetComparisonResult.Disjoint;
                return IntersectCollinear(other, resultArray);
            }

            // Closest points of the two carrying lines.
            XYZ w = Origin.Subtract(other.Origin);
            double b = Direction.DotProduct(other.Direction);
            double d = Direction.DotProduct(w), e = other.Direction.DotProduct(w);
            double denominator = 1 - b * b;
            double s = (b * e - d) / denominator;
            double t = (e - b * d) / denominator;
            if (!WithinBounds(s) || !other.WithinBounds(t)) return SetComparisonResult.Disjoint;
            XYZ p = EvaluateRaw(Clamp(s));
            XYZ q = other.EvaluateRaw(other.Clamp(t));
            if (p.DistanceTo(q) > ShortCurveTolerance) return SetComparisonResult.Disjoint;
            resultArray.Append(new IntersectionResult(p, Clamp(s), 0));
            return SetComparisonResult.Overlap;
        }

        private bool WithinBounds(double parameter) =>
            !IsBound || (parameter >= StartParameter - ShortCurveTolerance && parameter <= EndParameter + ShortCurveTolerance);

        private SetComparisonResult IntersectCollinear(Line other, IntersectionResultArray resultArray)
        {
            if (!IsBound && !other.IsBound) return SetComparisonResult.Equal;
            if (!IsBound) return SetComparisonResult.Superset;
            if (!other.IsBound) return SetComparisonResult.Subset;

            double a0 = ParameterOf(other.GetEndPoint(0)), a1 = ParameterOf(other.GetEndPoint(1));
            double otherStart = Math.Min(a0, a1), otherEnd = Math.Max(a0, a1);
            double from = Math.Max(StartParameter, otherStart), to = Math.Min(EndParameter, otherEnd);
            double tol = ShortCurveTolerance;
            if (to < from - tol) return SetComparisonResult.Disjoint;
            if (to - from <= tol)
            {
                resultArray.Append(new IntersectionResult(EvaluateRaw(from), from, 0));
                return SetComparisonResult.Overlap;
            }
            bool thisInOther = StartParameter >= otherStart - tol && EndParameter <= otherEnd + tol;
            bool otherInThis = otherStart >= StartParameter - tol && otherEnd <= EndParameter + tol;
            if (thisInOther && otherInThis) return SetComparisonResult.Equal;
            if (thisInOther) return SetComparisonResult.Subset;
            if (otherInThis) return SetComparisonResult.Superset;
            return SetComparisonResult.Overlap;
        }

        public override Transform ComputeDerivatives(double parameter, bool normalized)
        {
            Transform derivatives = Transform.Identity;
            derivatives.Origin = Evaluate(parameter, normalized);
            derivatives.BasisX = normalized && IsBound ? Direction.Multiply(Length) : Direction;
            derivatives.BasisY = XYZ.Zero;
            derivatives.BasisZ = XYZ.Zero;
            return derivatives;
        }

        public override Curve Clone()
        {
            Line line = new Line(Origin, Direction);
            if (IsBound) line.MakeBound(StartParameter, EndParameter);
            return line;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            if (!IsBound) return CreateUnbound(transform.OfPoint(Origin), transform.OfVector(Direction));
            return CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
        }

        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = Direction.CrossProduct(referenceVector);
            if (side.IsZeroLength()) throw new ArgumentsInconsistentException("The reference vector is parallel to the line.");
            return CreateTransformed(Transform.CreateTranslation(side.Normalize().Multiply(offsetDist)));
        }

        public override Curve CreateReversed()
        {
            if (!IsBound) return CreateUnbound(Origin, Direction.Negate());
            return CreateBound(GetEndPoint(1), GetEndPoint(0));
        }

        public override IList<XYZ> Tessellate()
        {
            if (!IsBound) throw new InvalidOperationException("The curve is unbound.");
            return new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
        }
    }
}
