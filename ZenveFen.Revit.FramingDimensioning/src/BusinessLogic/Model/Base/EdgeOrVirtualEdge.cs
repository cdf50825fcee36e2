/*
 * Lets callers treat a real Revit edge and a standalone curve the same way when they need a
 * reference, end-point references or a curve. Each member uses the edge when one was given and
 * otherwise falls back to the curve. When neither is set, the reference getters return null.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    public class EdgeOrVirtualEdge
    {
        private Edge Edge { get; set; }
        private Curve VirtualEdgeCurve { get; set; }

        public Reference Reference
        {
            get
            {
                if (Edge != null)
                    return Edge.Reference;

                return VirtualEdgeCurve?.Reference;
            }
        }

        public EdgeOrVirtualEdge(Edge edge)
        {
            Edge = edge;
        }

        public EdgeOrVirtualEdge(Curve virtualEdgeCurve)
        {
            VirtualEdgeCurve = virtualEdgeCurve;
        }

        public Reference GetEndPointReference(int index)
        {
            if (Edge != null)
                return Edge.GetEndPointReference(index);

            return VirtualEdgeCurve?.GetEndPointReference(index);
        }

        public Curve AsCurve()
        {
            if (Edge != null)
                return Edge.AsCurve();

            return VirtualEdgeCurve;
        }
    }
}
