using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The bounding planes of an element from its faces: for each position the outermost face
    /// that faces along the position vector of that side; a side without such a face stays null, but
    /// for an end (Left, Right) cut at an angle: its plane is square to the axis through the outermost
    /// point at that end, and the angled face is that end's saw cut.
    /// </summary>
    public class BoundingPlanesParser
    {
        public BoundingPlanes Parse(List<FaceInfo> faces, PositionVectors pv)
        {
            if (faces == null || pv == null)
            {
                return null;
            }
            return new BoundingPlanes(Outermost(faces, pv.Left, true), Outermost(faces, pv.Right, true), Outermost(faces, pv.Top),
                Outermost(faces, pv.Bottom), Outermost(faces, pv.Front), Outermost(faces, pv.Back));
        }

        private static Plane Outermost(List<FaceInfo> faces, XYZ direction, bool end = false)
        {
            if (direction == null)
            {
                return null;
            }
            FaceInfo face = faces.Where(fi => fi.N.IsAlmostEqualTo(direction))
                .OrderByDescending(fi => fi.T.OfPoint(fi.F.Origin).DotProduct(direction)).FirstOrDefault();
            if (face == null && end)
            {
                return SquareThroughOutermostPoint(faces, direction);
            }
            return face == null ? null : Plane.CreateByNormalAndOrigin(face.N, face.T.OfPoint(face.F.Origin));
        }

        /// <summary>The plane square to the direction through the faces' outermost point along it; null without faces.</summary>
        internal static Plane SquareThroughOutermostPoint(List<FaceInfo> faces, XYZ direction)
        {
            XYZ point = faces.SelectMany(fi => fi.EdgesAllAsCurves).SelectMany(c => c.Tessellate())
                .OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault();
            return point == null ? null : Plane.CreateByNormalAndOrigin(direction, point);
        }
    }
}
