using System.Linq;
using Autodesk.Revit.DB;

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
        /// by the side it looks to, a vertical one as neither.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(this HostObject host, bool top)
        {
            var result = new FaceArray();
            var geometry = host?.get_Geometry(new Options());
            if (geometry == null)
            {
                return result;
            }
            foreach (var solid in geometry.OfType<Solid>())
            {
                foreach (Face face in solid.Faces)
                {
                    if (face is PlanarFace planar && (top ? planar.FaceNormal.Z > Tolerance : planar.FaceNormal.Z < -Tolerance))
                    {
                        result.Append(face);
                    }
                }
            }
            return result;
        }
    }
}
