using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The bounding planes of an element from its faces: for each position the outermost face
    /// that faces along the position vector of that side; a side without such a face stays null.
    /// </summary>
    public class BoundingPlanesParser
    {
        public BoundingPlanes Parse(List<FaceInfo> faces, PositionVectors pv)
        {
            if (faces == null || pv == null)
            {
                return null;
            }
            return new BoundingPlanes(Outermost(faces, pv.Left), Outermost(faces, pv.Right), Outermost(faces, pv.Top),
                Outermost(faces, pv.Bottom), Outermost(faces, pv.Front), Outermost(faces, pv.Back));
        }

        private static Plane Outermost(List<FaceInfo> faces, XYZ direction)
        {
            if (direction == null)
            {
                return null;
            }
            FaceInfo face = faces.Where(fi => fi.N.IsAlmostEqualTo(direction))
                .OrderByDescending(fi => fi.T.OfPoint(fi.F.Origin).DotProduct(direction)).FirstOrDefault();
            return face == null ? null : Plane.CreateByNormalAndOrigin(face.N, face.T.OfPoint(face.F.Origin));
        }
    }
}
