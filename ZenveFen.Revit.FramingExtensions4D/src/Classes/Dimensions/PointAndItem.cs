using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// A point of an edge (one of its ends, or the middle of an arc), with the edge and its curve in
    /// the model; for an extreme point, the direction it is extreme along.
    /// </summary>
    public class PointAndItem
    {
        public PointAndItem(XYZ point, Edge item, int index, Curve c)
        {
            Point = point;
            Item = item;
            Index = index;
            C = c;
        }

        public XYZ Point { get; }

        public Edge Item { get; }

        /// <summary>0 or 1 for the edge's ends, 2 for the middle of an arc.</summary>
        public int Index { get; }

        /// <summary>The edge's curve, in the model.</summary>
        public Curve C { get; }

        public XYZ PlaneNormal { get; set; }

        /// <summary>The direction of the edge's curve, moved by the transform.</summary>
        public XYZ GetVector(Transform transform) =>
            transform.OfVector((C.GetEndPoint(1) - C.GetEndPoint(0)).Normalize());

        /// <summary>The reference of the edge's end that the point is; the edge's own reference for the middle of an arc.</summary>
        public Reference GetEndPointReference() => Index < 2 ? Item.GetEndPointReference(Index) : Item.Reference;

        /// <summary>The plane through the point square to the direction it is extreme along.</summary>
        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(PlaneNormal, Point);
    }
}
