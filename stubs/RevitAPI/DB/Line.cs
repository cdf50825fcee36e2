// Stand-in for Autodesk.Revit.DB.Line (Revit API): a bound segment or an unbound line.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>Revit's shortest curve, in feet.</summary>
        public const double ShortCurveTolerance = 1.0 / 384;

        private readonly double _length;
        private readonly bool _isBound;

        private Line(XYZ origin, XYZ direction, double length, bool isBound)
        {
            Origin = origin;
            Direction = direction;
            _length = length;
            _isBound = isBound;
        }

        public XYZ Origin { get; }

        /// <summary>Unit vector from the first end to the second.</summary>
        public XYZ Direction { get; }

        public override bool IsBound => _isBound;

        public override double Length => _isBound ? _length : double.PositiveInfinity;

        protected override double StartParameter => 0;

        protected override double EndParameter => _length;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            }
            return new Line(endpoint1, (endpoint2 - endpoint1).Normalize(), length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The direction of an unbound line cannot be zero.");
            }
            return new Line(origin, direction.Normalize(), 0, false);
        }

        public override XYZ GetEndPoint(int index)
        {
            if (!_isBound)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("An unbound curve has no end points.");
            }
            if (index != 0 && index != 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return index == 0 ? Origin : Origin + Direction * _length;
        }

        protected override XYZ EvaluateRaw(double parameter) => Origin + Direction * parameter;

        public override IntersectionResult Project(XYZ point)
        {
            double parameter = (point - Origin).DotProduct(Direction);
            if (_isBound)
            {
                parameter = Math.Max(0, Math.Min(_length, parameter));
            }
            var projected = EvaluateRaw(parameter);
            return new IntersectionResult(projected, parameter, projected.DistanceTo(point));
        }

        public override Curve CreateTransformed(Transform transform)
        {
            if (_isBound)
            {
                return CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
            }
            return CreateUnbound(transform.OfPoint(Origin), transform.OfVector(Direction));
        }

        public override Curve Clone() => new Line(Origin, Direction, _length, _isBound) { Reference = Reference };

        public override IList<XYZ> Tessellate() => _isBound ? new List<XYZ> { GetEndPoint(0), GetEndPoint(1) } : new List<XYZ> { Origin };
    }
}
