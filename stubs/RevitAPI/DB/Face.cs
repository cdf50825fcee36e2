// Stand-in for Autodesk.Revit.DB.Face (Revit API): a bounded face of a solid.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public abstract Mesh Triangulate();

        /// <summary>The loops of edges that bound the face, the outer one first.</summary>
        public EdgeArrayArray EdgeLoops { get; protected set; } = new EdgeArrayArray();

        /// <summary>The reference to the face in its element's geometry, if it has one.</summary>
        public Reference Reference { get; set; }

        /// <summary>Where the curve crosses the face: Overlap with the points, or Disjoint.</summary>
        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray results;
            return Intersect(curve, out results);
        }
    }
}
