using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// The faces of walls, floors and roofs.
    /// </summary>
    public static class HostObjectFaceUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The planar faces of the host that look up (top) or down (bottom); a sloped face counts
        /// by the side it looks to, a vertical one as neither, and an edge cut square to the host's
        /// largest such face (a roof's square-cut eave or ridge) as neither.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(this HostObject host, bool top)
        {
            var result = new FaceArray();
            var geometry = host?.get_Geometry(new Options());
            if (geometry == null)
            {
                return result;
            }
            var faces = geometry.OfType<Solid>().SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(planar => top ? planar.FaceNormal.Z > Tolerance : planar.FaceNormal.Z < -Tolerance).ToList();
            var largest = faces.OrderByDescending(f => f.Area).FirstOrDefault();
            foreach (var face in faces.Where(f => !IsSquareCutEdge(f, largest, host.GetThickness())))
            {
                result.Append(face);
            }
            return result;
        }

        /// <summary>A face square to the main one that reaches no farther from its plane than the host is thick.</summary>
        private static bool IsSquareCutEdge(PlanarFace face, PlanarFace main, double thickness)
        {
            return face.FaceNormal.IsVectorsPerpendicular(main.FaceNormal) && face.GetEdgesAsCurveLoops().SelectMany(l => l)
                .All(c => System.Math.Abs((c.GetEndPoint(0) - main.Origin).DotProduct(main.FaceNormal)) < thickness + 1e-6);
        }
    }
}
