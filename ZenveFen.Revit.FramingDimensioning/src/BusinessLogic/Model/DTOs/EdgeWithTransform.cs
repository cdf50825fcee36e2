/*
 * Pairs an edge with the Transform to apply to it. A plain Revit Edge is wrapped in
 * EdgeOrVirtualEdge, so readers always get the same edge type, and both values are fixed after
 * construction.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class EdgeWithTransform
    {
        public EdgeWithTransform(Edge edge, Transform transform)
        {
            Edge = new EdgeOrVirtualEdge(edge);
            Transform = transform;
        }

        public EdgeWithTransform(EdgeOrVirtualEdge edge, Transform transform)
        {
            Edge = edge;
            Transform = transform;
        }

        public EdgeOrVirtualEdge Edge { get; private set; }
        public Transform Transform { get; private set; }
    }
}
