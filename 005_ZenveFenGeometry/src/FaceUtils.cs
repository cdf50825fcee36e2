using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Points of faces.
    /// </summary>
    public static class FaceUtils
    {
        /// <summary>
        /// The corners of the face: the start of each edge of its loops.
        /// </summary>
        public static List<XYZ> GetPointsOfFaceEadges(this Face face)
        {
            var points = new List<XYZ>();
            foreach (EdgeArray loop in face.EdgeLoops)
            {
                foreach (Edge edge in loop) points.Add(edge.AsCurve().GetEndPoint(0));
            }
            return points;
        }
    }
}
