using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Utils
{
    /// <summary>
    /// The box that elements fill, square to a frame's vectors.
    /// </summary>
    public static class ElementsBoundaryByFrameVectorsUtils
    {
        /// <summary>
        /// The bounding planes round the corners of the members' solids, square to the frame's
        /// vectors (see BoundingPlanes.Create); null without members or vectors.
        /// </summary>
        public static BoundingPlanes DefineBoundingPlanesByMainFrame(IEnumerable<Element> members, FrameVectorBase frameVectors)
        {
            List<XYZ> points = members?.SelectMany(e => e.GetSolids()).SelectMany(s => s.Faces.Cast<Face>())
                .SelectMany(f => f.GetPointsOfFaceEadges()).ToList();
            return BoundingPlanes.Create(points, frameVectors);
        }
    }
}
