using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts
{
    /// <summary>
    /// Measures on a parsed beam for the cut parsers and the exporters: distances from its start
    /// plane, its corners, the reference sides of the CNC machines, and where a point lies against
    /// its bounding planes.
    /// </summary>
    public static class CutParsingHelperUtils
    {
        internal const double Tolerance = 1e-6;

        /// <summary>
        /// The four sides along a beam, in the order of the machines' reference sides 1 to 4.
        /// </summary>
        internal static readonly CutPosition[] Sides = { CutPosition.Top, CutPosition.Front, CutPosition.Bottom, CutPosition.Back };

        public static double DistanceFromStart(XYZ point, Plane startPlane) =>
            Math.Abs((point - startPlane.Origin).DotProduct(startPlane.Normal));

        /// <summary>
        /// The distance of the curve's middle from the beam's start plane.
        /// </summary>
        public static double DistanceFromStart(Curve curve, BoundingPlanes bp) =>
            DistanceFromStart(curve.Evaluate(0.5, true), bp.StartPlaneForDistance);

        /// <summary>
        /// The corner of the beam's faces that lies furthest against dir1 and then against dir2,
        /// projected onto the plane (as seen along its normal). Directions are compared with the
        /// tolerance, so of two corners level along dir1 the one further against dir2 is taken.
        /// </summary>
        public static XYZ FindCorner(IParsedBeam pb, XYZ dir1, XYZ dir2, Plane plane)
        {
            List<XYZ> corners = Corners(pb.Faces).ToList();
            if (corners.Count == 0)
            {
                return null;
            }
            double first = corners.Min(c => c.DotProduct(dir1));
            XYZ corner = corners.Where(c => c.DotProduct(dir1) < first + Tolerance).OrderBy(c => c.DotProduct(dir2)).First();
            return plane == null ? corner : corner - plane.Normal * (corner - plane.Origin).DotProduct(plane.Normal);
        }

        /// <summary>
        /// The machine's reference side (1 top, 2 front, 3 bottom, 4 back) of a side position, or of
        /// the opposite side. Cuts on an end are referenced from side 1.
        /// </summary>
        public static int GetRederenceSide(CutPosition position, bool opposite = false)
        {
            int index = Array.IndexOf(Sides, ToBoundingPosition(position));
            if (index < 0)
            {
                return opposite ? 3 : 1;
            }
            return (opposite ? index + 2 : index) % 4 + 1;
        }

        /// <summary>
        /// The side planes to the left (returned) and to the right (planeRight) of the side at the
        /// position, as seen on that side along the beam; null when the position is no side.
        /// </summary>
        public static Plane GetPlaneForOpeningCenterDistanceFromSide(IParsedBeam beam, CutPosition position, ref Plane planeRight)
        {
            Plane side = beam.BP.GetBoundingPlaneByPosition(ToBoundingPosition(position));
            beam.BP.FindLeftRightSidePlanesForCutPossition(side, out Plane left, out Plane right);
            planeRight = right;
            return left;
        }

        /// <summary>
        /// A tenon at an end of the beam replaces the end cut there: the end cuts (clean cuts) that
        /// lie within a tenon's length of its end are removed, and the flags tell whether a tenon
        /// was found at the start (Left) and at the end (Right) of the beam.
        /// </summary>
        public static void RemoveCleanCutsWhitchInterferenceWithTenons(IParsedBeamWithCuts beam, ref bool firstTenonOnStart, ref bool firstTenonOnEnd)
        {
            if (beam?.Cuts == null || beam.ParsedBeam?.BP == null)
            {
                return;
            }
            BoundingPlanes bp = beam.ParsedBeam.BP;
            foreach (ICut tenon in beam.Cuts.Where(c => c is Tenon || c is DovetailTenon || c is TenonFromDovetailMortiseDetail).ToList())
            {
                bool atStart = IsAtStart(TenonOrientation(tenon));
                double end = Depth((atStart ? bp.Left : bp.Right).Origin, bp.StartPlaneForDistance);
                double length = Math.Abs(tenon.DistanceFromStart1 - end);
                beam.Cuts.RemoveAll(c => c is MachineOperation cut && (cut.Type == CutType.CleanCut || cut.Type == CutType.Cut)
                    && IsAtStart(cut.Position) == atStart && IsEnd(cut.Position)
                    && Math.Abs(cut.DistanceFromStart1 - end) <= length + Tolerance);
                if (atStart)
                {
                    firstTenonOnStart = true;
                }
                else
                {
                    firstTenonOnEnd = true;
                }
            }
        }

        private static VectorDirection TenonOrientation(ICut tenon) =>
            tenon is Tenon t ? t.Orientation : tenon is DovetailTenon d ? d.Orientation : ((TenonFromDovetailMortiseDetail)tenon).Orientation;

        private static bool IsAtStart(VectorDirection orientation) => orientation == VectorDirection.Left || orientation == VectorDirection.Negative;

        private static bool IsAtStart(CutPosition position) =>
            position == CutPosition.Left || position == CutPosition.StartCut || position == CutPosition.Start
            || position == CutPosition.StartPoint || position == CutPosition.FrontHe1A;

        private static bool IsEnd(CutPosition position) =>
            IsAtStart(position) || position == CutPosition.Right || position == CutPosition.EndCut || position == CutPosition.End
            || position == CutPosition.EndPoint || position == CutPosition.BackHe1B;

        /// <summary>
        /// The bounding side that a machine's name of a place stands for: Top, Front, Bottom or
        /// Back for the sides, Left and Right for the ends, None for other names.
        /// </summary>
        internal static CutPosition ToBoundingPosition(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Top:
                case CutPosition.TopCut:
                case CutPosition.TS:
                    return CutPosition.Top;
                case CutPosition.Front:
                case CutPosition.CenterFront:
                case CutPosition.FS:
                    return CutPosition.Front;
                case CutPosition.Bottom:
                case CutPosition.BS:
                    return CutPosition.Bottom;
                case CutPosition.Back:
                case CutPosition.FSO:
                    return CutPosition.Back;
                default:
                    return IsEnd(position) ? (IsAtStart(position) ? CutPosition.Left : CutPosition.Right) : CutPosition.None;
            }
        }

        internal static CutPosition Opposite(CutPosition side)
        {
            int index = Array.IndexOf(Sides, side);
            return index < 0 ? (side == CutPosition.Left ? CutPosition.Right : CutPosition.Left) : Sides[(index + 2) % 4];
        }

        /// <summary>
        /// How deep the point lies inside the bounding plane (against its outward normal).
        /// </summary>
        internal static double Depth(XYZ point, Plane plane) => -(point - plane.Origin).DotProduct(plane.Normal);

        /// <summary>
        /// The distance between the bounding plane at the position and the one opposite it.
        /// </summary>
        internal static double Thickness(BoundingPlanes bp, CutPosition position) =>
            Depth(bp.GetBoundingPlaneByPosition(Opposite(position)).Origin, bp.GetBoundingPlaneByPosition(position));

        internal static double Clamp(double value, double max) => Math.Max(0, Math.Min(max, value));

        /// <summary>
        /// The faces of a cut: those read from its cutting element when there are any, else those
        /// found on the element.
        /// </summary>
        internal static List<FaceInfo> FacesOf(CutInfo cutInfo) =>
            cutInfo?.CutFaces?.Count > 0 ? cutInfo.CutFaces : cutInfo?.AllFaces ?? new List<FaceInfo>();

        internal static IEnumerable<XYZ> Corners(IEnumerable<FaceInfo> faces) =>
            faces.SelectMany(face => face.F.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>())
                .Select(edge => face.T.OfPoint(edge.AsCurve().GetEndPoint(0))));

        /// <summary>
        /// The point where the three planes meet; null when two of them are parallel.
        /// </summary>
        internal static XYZ Intersection(Plane a, Plane b, Plane c)
        {
            double det = a.Normal.DotProduct(b.Normal.CrossProduct(c.Normal));
            if (Math.Abs(det) < Tolerance)
            {
                return null;
            }
            return (b.Normal.CrossProduct(c.Normal) * a.Normal.DotProduct(a.Origin)
                + c.Normal.CrossProduct(a.Normal) * b.Normal.DotProduct(b.Origin)
                + a.Normal.CrossProduct(b.Normal) * c.Normal.DotProduct(c.Origin)) / det;
        }

        internal static Plane PlaneOf(FaceInfo face) => Plane.CreateByNormalAndOrigin(face.N, face.T.OfPoint(face.F.Origin));

        /// <summary>
        /// The bounding position whose plane's normal is parallel to the direction (either way);
        /// None when there is none.
        /// </summary>
        internal static CutPosition PositionAlong(BoundingPlanes bp, XYZ direction)
        {
            foreach (CutPosition position in Sides.Concat(new[] { CutPosition.Left, CutPosition.Right }))
            {
                Plane plane = bp.GetBoundingPlaneByPosition(position);
                if (plane != null && Math.Abs(Math.Abs(plane.Normal.DotProduct(direction)) - 1) < Tolerance)
                {
                    return position;
                }
            }
            return CutPosition.None;
        }

        /// <summary>
        /// The bounding position of the plane, by its outward normal; None when it is no bounding
        /// plane.
        /// </summary>
        internal static CutPosition PositionOf(BoundingPlanes bp, Plane plane) =>
            Sides.Concat(new[] { CutPosition.Left, CutPosition.Right })
                .FirstOrDefault(p => plane != null && bp.GetBoundingPlaneByPosition(p)?.Normal.IsAlmostEqualTo(plane.Normal) == true);

        /// <summary>
        /// The angle (radians, 0 to π/2) between the direction and the plane.
        /// </summary>
        internal static double AngleToPlane(XYZ direction, Plane plane) =>
            Math.Asin(Math.Min(1, Math.Abs(direction.Normalize().DotProduct(plane.Normal))));

        /// <summary>
        /// The angle (radians, 0 to π/2) between the beam's axis and a direction that lies in a
        /// plane square to it: π/2 when the direction stands square to the axis.
        /// </summary>
        internal static double AngleToAxis(BoundingPlanes bp, XYZ direction) =>
            direction.GetLength() < Tolerance ? Math.PI / 2 : Math.Acos(Math.Min(1, Math.Abs(direction.Normalize().DotProduct(bp.Right.Normal))));
    }
}
