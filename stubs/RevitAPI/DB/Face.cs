// Stand-in for Autodesk.Revit.DB.Face (Revit API): a bounded face of a solid.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; set; }

        /// <summary>The loops of edges bounding the face, in the order the face was made with: the outer loop need not come first.</summary>
        public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();

        /// <summary>The area inside the outer loop, less the areas of the inner loops.</summary>
        public abstract double Area { get; }

        public abstract XYZ Evaluate(UV point);

        public abstract XYZ ComputeNormal(UV point);

        /// <summary>The nearest point of the face's surface, its UV and distance; null when outside the face.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public abstract Mesh Triangulate();

        /// <summary>The edge loops as curve loops, in the same order and direction.</summary>
        public IList<CurveLoop> GetEdgesAsCurveLoops() =>
            EdgeLoops.Cast<EdgeArray>().Select(loop => CurveLoop.Create(loop.Cast<Edge>().Select(edge => edge.AsCurve()).ToList())).ToList();

        /// <summary>Where the curve crosses the face: Overlap with the points, or Disjoint.</summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            throw new System.NotSupportedException("The stand-in intersects curves with planar faces only.");
        }

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray results;
            return Intersect(curve, out results);
        }
    }
}
