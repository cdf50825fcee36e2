// Stand-in for Autodesk.Revit.DB.Curve (Revit API): a parametric curve, bound between two parameters or unbound.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        /// <summary>Stand-in: the raw parameters of the two ends of a bound curve.</summary>
        protected double StartParameter;
        protected double EndParameter;

        public bool IsBound { get; protected set; }

        /// <summary>The reference to the curve in an element's geometry, if it has one.</summary>
        public Reference Reference { get; set; }

        /// <summary>
        /// A reference to the curve's end (0 start, 1 end) at its point; null when the curve has no
        /// reference.
        /// </summary>
        public Reference GetEndPointReference(int index) =>
            Reference == null ? null : new Reference(Reference.ElementId, Reference.ElementReferenceType, this) { GlobalPoint = GetEndPoint(index) };

        /// <summary>The point at a raw parameter.</summary>
        protected abstract XYZ EvaluateRaw(double parameter);

        public XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new InvalidOperationException("The curve is unbound.");
            return EvaluateRaw(GetEndParameter(index));
        }

        public double GetEndParameter(int index)
        {
            switch (index)
            {
                case 0: return StartParameter;
                case 1: return EndParameter;
                default: throw new ArgumentOutOfRangeException(nameof(index), "The index must be 0 or 1.");
            }
        }

        public double ComputeRawParameter(double normalizedParameter) =>
            StartParameter + normalizedParameter * (EndParameter - StartParameter);

        public XYZ Evaluate(double parameter, bool normalized) =>
            EvaluateRaw(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>The exact length; an unbound curve is infinitely long.</summary>
        public abstract double Length { get; }

        public double ApproximateLength => Length;

        /// <summary>The nearest point of the curve (its bound part if bound), its raw parameter and distance.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public double Distance(XYZ point) => Project(point).Distance;

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray results;
            return Intersect(curve, out results);
        }

        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray);

        /// <summary>
        /// The transform at the parameter: origin the point, BasisX the first derivative, BasisY the
        /// second, BasisZ the third.
        /// </summary>
        public abstract Transform ComputeDerivatives(double parameter, bool normalized);

        public abstract Curve Clone();

        public abstract Curve CreateTransformed(Transform transform);

        public abstract Curve CreateReversed();

        /// <summary>
        /// The curve moved sideways by the signed distance, towards the cross product of its tangent and
        /// the reference vector. The stand-in offsets only the kinds of curve that override this.
        /// </summary>
        public virtual Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            throw new NotSupportedException("The stand-in does not offset a " + GetType().Name + ".");
        }

        public abstract IList<XYZ> Tessellate();

        public void MakeBound(double startParameter, double endParameter)
        {
            if (endParameter <= startParameter) throw new ArgumentException("The end parameter must exceed the start parameter.");
            StartParameter = startParameter;
            EndParameter = endParameter;
            IsBound = true;
        }

        /// <summary>Makes the curve unbound and gives it back, as the callers chain it.</summary>
        public virtual Curve MakeUnbound()
        {
            IsBound = false;
            return this;
        }
    }
}
