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

        /// <summary>Stand-in: the faces the edge bounds, set by the face that made it (0) and its neighbour (1).</summary>
        internal Face[] Faces { get; } = new Face[2];

        /// <summary>The face on the given side (0 or 1) of the edge; null where the stand-in knows none.</summary>
        public Face GetFace(int index) => Faces[index];

        public double ApproximateLength => _curve.Length;

        public Curve AsCurve() => _curve.Clone();

        /// <summary>
        /// A reference to the edge's end (0 start, 1 end) at its point; null when the edge has no
        /// reference.
        /// </summary>
        public Reference GetEndPointReference(int index) =>
            Reference == null ? null : new Reference(Reference.ElementId, Reference.ElementReferenceType, this) { GlobalPoint = _curve.GetEndPoint(index) };

        public XYZ Evaluate(double parameter) => _curve.Evaluate(parameter, true);

        public System.Collections.Generic.IList<XYZ> Tessellate() => _curve.Tessellate();
    }
}
