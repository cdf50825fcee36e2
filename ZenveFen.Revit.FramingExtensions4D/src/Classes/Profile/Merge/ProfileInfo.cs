using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.Merge
{
    /// <summary>
    /// One sheet's outline in a merge of sheets, with its size and id, and the rules for joining it
    /// with a neighbour: the neighbour must sit on its top (or on its right side) along a common
    /// edge, and no cut line that may not be merged over may run along that edge.
    /// </summary>
    public class ProfileInfo
    {
        private const double Tolerance = 1e-6;

        private readonly FrameVectorBase _frameVectors;

        public ProfileInfo(ProfileCurveModel profile, double height, double width, int id, FrameVectorBase frameVectors)
        {
            Profile = profile;
            Height = height;
            Width = width;
            Id = id;
            _frameVectors = frameVectors;
        }

        public ProfileCurveModel Profile { get; }

        public double Height { get; }

        public double Width { get; }

        public int Id { get; }

        /// <summary>Cut lines that a merge may not join across.</summary>
        public List<Curve> NonMergibleSplitCurves { get; set; } = new List<Curve>();

        /// <summary>Whether sheets whose common edges differ in length may be joined (in the second round).</summary>
        public bool IncludingPartsWithDifferentEdges { get; set; }

        /// <summary>True when the other sheet's bottom edge is this sheet's whole top edge.</summary>
        public bool CanMergePartOnTop(ProfileInfo other)
        {
            return CanMerge(Profile.TopCurves, other.Profile.BottomCurves, _frameVectors.LeftToRight, _frameVectors.BottomToTop, false);
        }

        /// <summary>
        /// With IncludingPartsWithDifferentEdges, true when the other sheet sits on this sheet's
        /// top along an edge that the two share only in part.
        /// </summary>
        public bool CanMergePartOnTopSecondRound(ProfileInfo other)
        {
            return IncludingPartsWithDifferentEdges
                && CanMerge(Profile.TopCurves, other.Profile.BottomCurves, _frameVectors.LeftToRight, _frameVectors.BottomToTop, true);
        }

        /// <summary>True when the other sheet's left edge is this sheet's whole right edge.</summary>
        public bool CanMergePartOnSide(ProfileInfo other)
        {
            return CanMerge(Profile.RightSideCurves, other.Profile.LeftSideCurves, _frameVectors.BottomToTop, _frameVectors.LeftToRight, false);
        }

        /// <summary>
        /// With IncludingPartsWithDifferentEdges, true when the other sheet sits on this sheet's
        /// right along an edge that the two share only in part.
        /// </summary>
        public bool CanMergePartOnSideSecondRound(ProfileInfo other)
        {
            return IncludingPartsWithDifferentEdges
                && CanMerge(Profile.RightSideCurves, other.Profile.LeftSideCurves, _frameVectors.BottomToTop, _frameVectors.LeftToRight, true);
        }

        /// <summary>
        /// Looks for an edge of the first set and one of the second that run along edgeDirection at
        /// the same place across it: of the same extent, or (partly) overlapping in part only. The
        /// common stretch must not lie along a cut line that may not be merged over.
        /// </summary>
        private bool CanMerge(List<Curve> edges, List<Curve> otherEdges, XYZ edgeDirection, XYZ across, bool partly)
        {
            foreach (var edge in edges.Where(e => RunsAlong(e, edgeDirection)))
            {
                foreach (var otherEdge in otherEdges.Where(e => RunsAlong(e, edgeDirection)))
                {
                    if (Math.Abs(Position(edge, across) - Position(otherEdge, across)) > Tolerance)
                        continue;
                    var (start, end) = Extent(edge, edgeDirection);
                    var (otherStart, otherEnd) = Extent(otherEdge, edgeDirection);
                    bool same = Math.Abs(start - otherStart) < Tolerance && Math.Abs(end - otherEnd) < Tolerance;
                    double commonStart = Math.Max(start, otherStart);
                    double commonEnd = Math.Min(end, otherEnd);
                    bool overlap = commonEnd - commonStart > Tolerance;
                    if ((partly ? overlap && !same : same)
                        && !IsOnNonMergibleCurve(Position(edge, across), commonStart, commonEnd, edgeDirection, across))
                        return true;
                }
            }
            return false;
        }

        private bool IsOnNonMergibleCurve(double position, double start, double end, XYZ edgeDirection, XYZ across)
        {
            return (NonMergibleSplitCurves ?? new List<Curve>())
                .Where(c => RunsAlong(c, edgeDirection) && Math.Abs(Position(c, across) - position) < Tolerance)
                .Any(c =>
                {
                    var (curveStart, curveEnd) = Extent(c, edgeDirection);
                    return Math.Min(end, curveEnd) - Math.Max(start, curveStart) > Tolerance;
                });
        }

        private static bool RunsAlong(Curve curve, XYZ direction)
        {
            XYZ vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return !vector.IsZeroLength() && vector.Normalize().CrossProduct(direction.Normalize()).IsZeroLength();
        }

        private static double Position(Curve curve, XYZ direction)
        {
            return curve.GetEndPoint(0).DotProduct(direction);
        }

        private static (double, double) Extent(Curve curve, XYZ direction)
        {
            double a = curve.GetEndPoint(0).DotProduct(direction);
            double b = curve.GetEndPoint(1).DotProduct(direction);
            return (Math.Min(a, b), Math.Max(a, b));
        }
    }
}
