using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A cut that another element's solid or voids make in a beam, worked out from where the
    /// cutting faces lie against the beam's bounding planes.
    /// </summary>
    public class CutByElement : CutBase
    {
        private const double Tolerance = 1e-6;

        private bool _isOpening;

        public override bool IsOpeningCut() => _isOpening;

        /// <summary>
        /// The cut of the cutting faces in the beam bounded by bp; null when they do not reach into
        /// the beam.
        /// </summary>
        public static CutByElement Create(BoundingPlanes bp, List<FaceInfo> cuttingFaces, CutType type)
        {
            var planes = new List<KeyValuePair<CutPosition, Plane>>();
            foreach (CutPosition position in new[] { CutPosition.Left, CutPosition.Right, CutPosition.Top, CutPosition.Bottom, CutPosition.Front, CutPosition.Back })
            {
                Plane plane = bp.GetBoundingPlaneByPosition(position);
                if (plane != null)
                {
                    planes.Add(new KeyValuePair<CutPosition, Plane>(position, plane));
                }
            }
            List<XYZ> corners = cuttingFaces.SelectMany(Corners).ToList();
            // The cutting solid reaches into the beam when some of it lies inside every bounding
            // plane.
            if (corners.Count == 0 || planes.Any(p => corners.Min(c => Distance(c, p.Value)) >= -Tolerance))
            {
                return null;
            }
            // The planes that the cutting solid reaches through: the cut opens onto them.
            List<CutPosition> crossed = planes.Where(p => corners.Max(c => Distance(c, p.Value)) >= -Tolerance).Select(p => p.Key).ToList();
            var cut = new CutByElement
            {
                Type = type,
                CutData = new CutInfo
                {
                    // The faces of the cut left in the beam: those partly inside every bounding plane.
                    AllFaces = cuttingFaces.Where(fi => planes.All(p => Corners(fi).Min(c => Distance(c, p.Value)) < -Tolerance)).ToList()
                },
                _isOpening = crossed.Count == 2 &&
                    ((crossed.Contains(CutPosition.Top) && crossed.Contains(CutPosition.Bottom)) ||
                     (crossed.Contains(CutPosition.Front) && crossed.Contains(CutPosition.Back)))
            };
            // The cut begins where its faces come nearest the start plane, within the beam.
            List<XYZ> faceCorners = cut.CutData.AllFaces.SelectMany(Corners).ToList();
            cut.DistanceFromStart1 = faceCorners.Count == 0 ? 0 : System.Math.Max(0, faceCorners.Min(c => -Distance(c, bp.StartPlaneForDistance)));
            cut.Position = crossed.Count == 0 ? CutPosition.None
                : crossed.Contains(CutPosition.Left) ? CutPosition.Left
                : crossed.Contains(CutPosition.Right) ? CutPosition.Right
                : crossed[0];
            return cut;
        }

        private static double Distance(XYZ point, Plane plane) => (point - plane.Origin).DotProduct(plane.Normal);

        private static IEnumerable<XYZ> Corners(FaceInfo face)
        {
            foreach (EdgeArray loop in face.F.EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    yield return face.T.OfPoint(edge.AsCurve().GetEndPoint(0));
                }
            }
        }
    }
}
