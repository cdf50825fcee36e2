/*
 * Splits a part's profile curve model into bottom, top, left and right sides of PartEdgeInfo, and
 * records the frame normal, a winding flag and a bottom-left corner point. AnalyseWith pairs this
 * model with another and marks every edge that overlaps an edge of the other model as joined on
 * both models, so it changes the other model too. The edge and curve lists gather sides in the
 * order bottom, top, right, left and skip missing sides.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartProfileModel
    {
        public PartEdgePosition EdgePositionByProfile { get; set; }
        public Geometry.DataClasses.ProfileCurveModel PartProfile { get; set; }
        public PartSideInfo Bottom { get; set; }
        public PartSideInfo Left { get; set; }
        public PartSideInfo Right { get; set; }
        public PartSideInfo Top { get; set; }
        public XYZ Normal { get; set; }
        public XYZ BottomLeftPoint { get; set; }
        public bool IsCounterClockWise { get; set; }

        public PartProfileModel() { }

        public PartProfileModel(Geometry.DataClasses.ProfileCurveModel partProfile, PartEdgePosition edgePositionByProfile, Profile.FrameVectors fv, bool isCounterClockwise)
        {
            try
            {
                PartProfile = partProfile;
                EdgePositionByProfile = edgePositionByProfile;
                Bottom = new PartSideInfo(partProfile.BottomCurves, EdgePosition.Bottom);
                Top = new PartSideInfo(partProfile.TopCurves, EdgePosition.Top);
                Left = new PartSideInfo(partProfile.LeftSideCurves, EdgePosition.Left);
                Right = new PartSideInfo(partProfile.RightSideCurves, EdgePosition.Right);
                Normal = fv.Normal;
                IsCounterClockWise = isCounterClockwise;
                // Must come last because it reads the sides through GetAllCurves; if any earlier
                // step throws, the catch leaves the remaining properties null or default.
                BottomLeftPoint = GetBottomLeftPoint(fv);
            }
            catch { }
        }

        public List<PartEdgeInfo> GetAllEdges()
        {
            var edges = new List<PartEdgeInfo>();
            if (Bottom != null && Bottom.Edges != null)
                edges.AddRange(Bottom.Edges);
            if (Top != null && Top.Edges != null)
                edges.AddRange(Top.Edges);
            if (Right != null && Right.Edges != null)
                edges.AddRange(Right.Edges);
            if (Left != null && Left.Edges != null)
                edges.AddRange(Left.Edges);

            return edges;
        }

        public List<Curve> GetAllCurves()
        {
            var curves = new List<Curve>();
            if (Bottom != null && Bottom.Edges != null)
                curves.AddRange(Bottom.Edges.Select(x=>x.EdgeCurve));
            if (Top != null && Top.Edges != null)
                curves.AddRange(Top.Edges.Select(x => x.EdgeCurve));
            if (Right != null && Right.Edges != null)
                curves.AddRange(Right.Edges.Select(x => x.EdgeCurve));
            if (Left != null && Left.Edges != null)
                curves.AddRange(Left.Edges.Select(x => x.EdgeCurve));

            return curves;
        }

        public void AnalyseWith(PartProfileModel other)
        {
            try
            {
                // Each side call catches its own errors, so a failure on one side does not stop
                // the others.
                AnalyseWith(Bottom, other);
                AnalyseWith(Top, other);
                AnalyseWith(Left, other);
                AnalyseWith(Right, other);
            }
            catch { }
        }

        /// <summary>
        /// Each edge here is tested against all edges of the other model; e.g. a right edge from
        /// (2,0) to (2,3) and the other model's left edge from (2,3) to (2,0) are equal in either
        /// direction, so both become SideEdgeJoinsWithOtherPart.
        /// </summary>
        private void AnalyseWith(PartSideInfo side, PartProfileModel other)
        {
            try
            {
                if (side != null && side.Edges != null)
                {
                    foreach (var edge in side.Edges)
                    {
                        var containingEdges = other.FindContainingEdges(edge);
                        if (containingEdges.Any())
                        {
                            edge.EdgeType = PartEdgeType.SideEdgeJoinsWithOtherPart;
                            containingEdges.ForEach(x => x.EdgeType = PartEdgeType.SideEdgeJoinsWithOtherPart);
                        }
                    }
                }

            }
            catch { }
        }


        /// <summary>
        /// Gathers matches from all four sides, so one edge can match several edges of the other
        /// model.
        /// </summary>
        private List<PartEdgeInfo> FindContainingEdges(PartEdgeInfo edge)
        {
            var containingEdges = new List<PartEdgeInfo>();
            try
            {
                containingEdges.AddRange(FindContainingEdges(Bottom, edge));
                containingEdges.AddRange(FindContainingEdges(Top, edge));
                containingEdges.AddRange(FindContainingEdges(Left, edge));
                containingEdges.AddRange(FindContainingEdges(Right, edge));
            }
            catch { }
            return containingEdges;
        }

        private List<PartEdgeInfo> FindContainingEdges(PartSideInfo side, PartEdgeInfo edge)
        {
            var containingEdges = new List<PartEdgeInfo>();
            try
            {
                foreach (var edg in side.Edges)
                {
                    // In AnalyseWith this runs on the other model, so edg and Normal come from
                    // that model; a null side throws here and contributes nothing.
                    if (edg.IsContaining(edge, Normal))
                    {
                        containingEdges.Add(edg);
                    }
                }
            }
            catch { }
            return containingEdges;
        }

        public XYZ GetBottomLeftPoint(Profile.FrameVectors fv)
        {
            try
            {
                var points = new List<XYZ>();
                foreach (var curve in GetAllCurves())
                {
                    // Both ends of every curve are collected, so shared corners appear twice,
                    // which does not change the first point after sorting.
                    points.Add(CurveUtils.GetEndPoint(curve, 0));
                    points.Add(CurveUtils.GetEndPoint(curve, 1));
                }

                var comparer = new XYZ_ByMultipleDirectionComparer(fv.LeftToRight, fv.BottomToTop);
                points.Sort(comparer);

                // An empty profile gives null here, while XYZ.Zero is returned only when an
                // exception is thrown.
                return points.FirstOrDefault();
            }
            catch { }
            return XYZ.Zero;
        }
    }
}
