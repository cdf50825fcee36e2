// Stand-in for Autodesk.Revit.DB.Edge (Revit API): an edge of a solid, along a curve.
namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        /// <summary>Stand-in: an edge along the curve.</summary>
        public Edge(Curve curve)
        {
            _curve = curve;
        }

        public Reference Reference { get; set; }

        public double ApproximateLength => _curve.Length;

        public Curve AsCurve() => _curve.Clone();

        public XYZ Evaluate(double parameter) => _curve.Evaluate(parameter, true);

        public System.Collections.Generic.IList<XYZ> Tessellate() => _curve.Tessellate();
    }
}
