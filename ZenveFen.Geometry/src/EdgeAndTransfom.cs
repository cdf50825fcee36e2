using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// An edge with the transform that places the geometry it belongs to.
    /// </summary>
    public class EdgeAndTransfom
    {
        public EdgeAndTransfom(Edge edge, Transform transform)
        {
            Edge = edge;
            T = transform;
        }

        public Edge Edge { get; private set; }

        /// <summary>The transform that places the edge; null when the edge is placed as it is.</summary>
        public Transform T { get; private set; }

        /// <summary>The edge's curve where the model has it; null when the edge has no curve.</summary>
        public Curve GetCurveInModelCoordinates()
        {
            var curve = Edge?.AsCurve();
            return curve == null || T == null ? curve : curve.CreateTransformed(T);
        }
    }
}
