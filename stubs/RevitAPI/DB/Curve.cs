// Stand-in for Autodesk.Revit.DB.Curve (Revit API): a bound or unbound curve.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        public abstract bool IsBound { get; }

        public abstract double Length { get; }

        public Reference Reference { get; set; }

        public abstract XYZ GetEndPoint(int index);

        public double GetEndParameter(int index) => index == 0 ? StartParameter : EndParameter;

        protected abstract double StartParameter { get; }

        protected abstract double EndParameter { get; }

        /// <summary>Point at a parameter, raw or normalized to 0..1 over the bound curve.</summary>
        public XYZ Evaluate(double parameter, bool normalized)
        {
            double raw = normalized ? StartParameter + parameter * (EndParameter - StartParameter) : parameter;
            return EvaluateRaw(raw);
        }

        protected abstract XYZ EvaluateRaw(double parameter);

        public abstract IntersectionResult Project(XYZ point);

        public double Distance(XYZ point) => Project(point).Distance;

        public abstract Curve CreateTransformed(Transform transform);

        public abstract Curve Clone();

        public abstract System.Collections.Generic.IList<XYZ> Tessellate();
    }
}
