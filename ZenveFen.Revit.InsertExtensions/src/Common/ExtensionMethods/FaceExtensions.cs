/*
 * Reads edge geometry from a Revit face. One helper keeps only the edge loops that run
 * counterclockwise around the face normal. The other flattens every edge loop into its straight
 * edges.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class FaceExtensions
    {
        public static IEnumerable<CurveLoop> GetOutsideLoops(this Face face)
        {
            // Only one normal is used, taken at UV parameter (0,0). Loops that wind
            // counterclockwise about it are the face's outer boundaries, while hole loops run the
            // other way.
            var faceNormal = face.ComputeNormal(UV.Zero);
            return face.GetEdgesAsCurveLoops().Where(cl => cl.IsCounterclockwise(faceNormal));
        }

        public static IEnumerable<Line> GetFaceEdges(this Face face)
        {
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                // Edges from every loop, holes included, are turned into curves. Only those that
                // WhereNotNullCastExt passes through as Line are yielded.
                foreach (var line in edgeArray
                    .Cast<Edge>()
                    .Select(e => e.AsCurve())
                    .WhereNotNullCastExt<Line>())
                {
                    yield return line;
                }
            }
        }

    }
}
