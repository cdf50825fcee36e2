// Stand-in for Autodesk.Revit.DB.PlanarFace (RevitAPI.dll): a flat face, given by its normal and its
// boundary loops (the outer loop counterclockwise about the normal, inner loops clockwise).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        private readonly List<CurveLoop> _loops;

        internal PlanarFace(XYZ faceNormal, IEnumerable<CurveLoop> loops)
        {
            FaceNormal = faceNormal;
            _loops = loops.ToList();
        }

        public XYZ FaceNormal { get; }

        /// <summary>The signed areas of the loops about the normal add up to the outer area less the holes.</summary>
        public override double Area => _loops.Sum(loop => SignedArea(loop.SelectMany(c => c.Tessellate().Skip(1)).ToList()));

        public override IList<CurveLoop> GetEdgesAsCurveLoops() => _loops.Select(loop => CurveLoop.Create(loop.ToList())).ToList();

        /// <summary>A triangulation of a flat face uses the points of its boundary loops as its vertices.</summary>
        public override Mesh Triangulate() => new Mesh(_loops.SelectMany(loop => loop.SelectMany(c => c.Tessellate().Skip(1))).ToList());

        private double SignedArea(List<XYZ> points)
        {
            double doubleArea = 0;
            for (int i = 0; i < points.Count; i++)
                doubleArea += points[i].CrossProduct(points[(i + 1) % points.Count]).DotProduct(FaceNormal);
            return doubleArea / 2;
        }
    }
}
