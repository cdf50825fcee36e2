using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.PartUtilities
{
    /// <summary>
    /// Reads the geometry of Revit parts.
    /// </summary>
    public static class PartUtilities
    {
        /// <summary>
        /// The planar face of the part's solids that faces the given normal; where several do, the
        /// largest of them. Null when no face of the part faces the normal.
        /// </summary>
        public static PlanarFace GetPartFrontFace(XYZ normal, Part part)
        {
            PlanarFace frontFace = null;
            foreach (var geometryObject in part.get_Geometry(new Options()))
            {
                if (!(geometryObject is Solid solid))
                    continue;
                foreach (Face face in solid.Faces)
                {
                    if (face is PlanarFace planarFace && planarFace.FaceNormal.IsAlmostEqualTo(normal)
                        && (frontFace == null || planarFace.Area > frontFace.Area))
                        frontFace = planarFace;
                }
            }
            return frontFace;
        }
    }
}
