// Stand-in for Autodesk.Revit.DB.Edge (Revit API): an edge of a face.
namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        /// <summary>Stand-in: the edge along the curve.</summary>
        public Edge(Curve curve)
        {
            _curve = curve;
        }

        public Curve AsCurve() => _curve.Clone();
    }
}
