using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The faces of an element that lie on each of its bounding planes, by the plane's position.
    /// </summary>
    public class BoundingFaces
    {
        private const double Tolerance = 1e-6;

        public Dictionary<CutPosition, List<FaceInfo>> FacesByPosition { get; } = new Dictionary<CutPosition, List<FaceInfo>>();

        /// <summary>The faces on the plane at the position; an empty list when none lies there.</summary>
        public List<FaceInfo> GetFacesByPosition(CutPosition position) =>
            FacesByPosition.TryGetValue(position, out List<FaceInfo> faces) ? faces : new List<FaceInfo>();

        /// <summary>Whether any of the faces lies in the plane (same normal either way, no distance).</summary>
        public bool IsAnyFaceOnPlane(Plane plane) =>
            plane != null && FacesByPosition.Values.SelectMany(f => f).Any(fi =>
                System.Math.Abs(System.Math.Abs(fi.N.DotProduct(plane.Normal)) - 1) < Tolerance &&
                System.Math.Abs((fi.T.OfPoint(fi.F.Origin) - plane.Origin).DotProduct(plane.Normal)) < Tolerance);

        /// <summary>
        /// The plane of the first face whose normal is the direction, with the position it lies at;
        /// null (and None) when none is.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal, ref CutPosition position)
        {
            foreach (KeyValuePair<CutPosition, List<FaceInfo>> item in FacesByPosition)
            {
                FaceInfo face = item.Value.FirstOrDefault(fi => fi.N.IsAlmostEqualTo(normal));
                if (face != null)
                {
                    position = item.Key;
                    return Plane.CreateByNormalAndOrigin(face.N, face.T.OfPoint(face.F.Origin));
                }
            }
            position = CutPosition.None;
            return null;
        }
    }
}
