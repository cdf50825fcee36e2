using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    /// <summary>
    /// The frame of a header (or sill) that follows the shaped top (or bottom) of an opening: the
    /// plates along the shape, the studs standing in it, and the ridges of its top cripples. A
    /// header frame spanning several openings holds one frame each.
    /// </summary>
    public class OpeningHeaderFrame
    {
        public OpeningHeaderFrame()
        {
        }

        /// <summary>The plates along the shape.</summary>
        public LeftProfileSegmentGroup<BottomProfileSegment> Segments { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        /// <summary>The studs standing in the frame.</summary>
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        public TopRidgeCrippleManager TopCripleRidges { get; set; } = new TopRidgeCrippleManager();

        /// <summary>The frames of the openings this one spans, when it spans several.</summary>
        public List<OpeningHeaderFrame> SubFrames { get; set; } = new List<OpeningHeaderFrame>();

        /// <summary>The frames one by one: those it spans, else itself.</summary>
        public List<OpeningHeaderFrame> GetSingleHeaderFrames()
        {
            return SubFrames != null && SubFrames.Count > 0 ? SubFrames.Where(x => x != null).ToList() : new List<OpeningHeaderFrame> { this };
        }

        /// <summary>The plate segments of every single frame; with includeSubFrames also those of the frames it spans.</summary>
        public List<BottomProfileSegment> GetAllSegments(bool includeSubFrames)
        {
            var result = (Segments?.Segments ?? new List<BottomProfileSegment>()).Where(x => x != null).ToList();
            if (includeSubFrames && SubFrames != null)
            {
                result.AddRange(SubFrames.Where(x => x != null && x != this).SelectMany(x => x.GetAllSegments(true)));
            }
            return result;
        }

        /// <summary>The members of the frame: plates, studs and (with getNoggins) the cripple ridges.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getNoggins = true)
        {
            var result = GetAllSegments(true).SelectMany(x => x.GetAllBeams(doc)).ToList();
            result.AddRange(GetHeaderFrameStudBeams(doc));
            if (getNoggins)
            {
                result.AddRange(GetTopCrippleRidgeBeams(doc));
            }
            return result.Where(x => x != null).Distinct().ToList();
        }

        public List<FamilyInstance> GetHeaderFrameStudBeams(Document doc)
        {
            var result = (VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
            result.AddRange((SubFrames ?? new List<OpeningHeaderFrame>()).Where(x => x != null && x != this).SelectMany(x => x.GetHeaderFrameStudBeams(doc)));
            return result;
        }

        public List<FamilyInstance> GetTopCrippleRidgeBeams(Document doc)
        {
            var result = (TopCripleRidges?.CrippleRidges ?? new List<VerticalFrameSegment>()).Where(x => x?.ProfileCurve != null)
                .SelectMany(x => x.ProfileCurve.GetAllBeams(doc, true)).ToList();
            result.AddRange((SubFrames ?? new List<OpeningHeaderFrame>()).Where(x => x != null && x != this).SelectMany(x => x.GetTopCrippleRidgeBeams(doc)));
            return result;
        }

        /// <summary>
        /// Where the line through end along the frame's bottom-to-top meets the plates of the
        /// frame: the nearest such point, with the member there (the first beam of that plate).
        /// Null when no plate lies across the line.
        /// </summary>
        public PointAndElement GetIntersection(FrameOpening fOpening, FrameVectorBase fv, Document doc, XYZ end, bool forceEndAlign, TotalFrame frame)
        {
            if (end == null || fv == null)
            {
                return null;
            }
            Line vertical = Line.CreateUnbound(end, fv.BottomToTop);
            PointAndElement best = null;
            double bestDistance = double.MaxValue;
            foreach (BottomProfileSegment segment in GetAllSegments(true))
            {
                Curve curve = segment.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                Curve unbound = curve.Clone();
                if (unbound.Intersect(vertical, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null || results.Size == 0)
                {
                    continue;
                }
                XYZ point = results[0].XYZPoint;
                double distance = point.DistanceTo(end);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    Element beam = segment.GetAllBeams(doc).FirstOrDefault();
                    best = new PointAndElement(point, beam, forceEndAlign ? (object)true : null);
                }
            }
            return best;
        }
    }
}
