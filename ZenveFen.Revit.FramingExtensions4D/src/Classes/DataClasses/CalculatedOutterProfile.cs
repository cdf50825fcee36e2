using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A frame reduced to lines in its plane: the top and bottom plate lines, and the vertical
    /// members with the lines of the openings' members (FrameAsCurveModel builds it). It answers
    /// where a line crosses the frame, and where the verticals meet the plates, headers, sills,
    /// noggings and added horizontal members.
    /// </summary>
    public class CalculatedOutterProfile
    {
        /// <summary>How far past its ends a vertical line may be to still meet a horizontal member (the members stop at the member's face, not its line).</summary>
        public const double ReachTolerance = 1.0;

        private const double Tolerance = 1e-6;

        public List<CurveAndTopProfileSegment> Top { get; set; } = new List<CurveAndTopProfileSegment>();

        public List<CurveAndBottomProfileSegment> Bottom { get; set; } = new List<CurveAndBottomProfileSegment>();

        /// <summary>The studs, wall ends and T joins, and the members of the openings (those carry their opening's uid).</summary>
        public List<CurveAndVerticalSegment> VerticalAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        #region Crossing a line

        /// <summary>
        /// Where the line crosses the frame's lines: the plates, and the verticals (with
        /// includeOpenings the openings' members too). The points lie on the line within the
        /// crossed curve; with neededDirection they are ordered along it, with datumPlane they are
        /// pushed onto the frame's plane.
        /// </summary>
        public List<CurveAndSegmentInfo> GetIntersections(Curve line, bool includeOpenings, XYZ neededDirection, FrameDatumPlane datumPlane)
        {
            var result = new List<CurveAndSegmentInfo>();
            Line crossing = line as Line;
            if (crossing == null)
            {
                return result;
            }
            foreach (CurveAndTopProfileSegment top in Top)
            {
                AddCrossing(result, crossing, top, new SegmentInfo(top.Seg?.ProfileCurve, top.Seg?.UID, "TOP"), null, null);
            }
            foreach (CurveAndBottomProfileSegment bottom in Bottom)
            {
                AddCrossing(result, crossing, bottom, new SegmentInfo(bottom.Seg?.ProfileCurve, bottom.Seg?.UID, "BOTTOM"), null, null);
            }
            foreach (CurveAndVerticalSegment vertical in VerticalAndOpenings)
            {
                if (!includeOpenings && !string.IsNullOrWhiteSpace(vertical.OpeningUid))
                {
                    continue;
                }
                var info = new SegmentInfo(vertical.Seg);
                if (!string.IsNullOrEmpty(vertical.Tag))
                {
                    info.TMP_TAG = vertical.Tag;
                }
                AddCrossing(result, crossing, vertical, info, vertical.OpeningUid, vertical.JoinedOpeningUid, vertical.ElementUsedToGenerateCurve);
            }
            if (datumPlane != null)
            {
                foreach (CurveAndSegmentInfo item in result)
                {
                    item.Point = datumPlane.PointProjectionOnPlane(item.Point);
                }
            }
            if (neededDirection != null)
            {
                XYZ origin = crossing.Origin;
                result = result.OrderBy(x => (x.Point - origin).DotProduct(neededDirection)).ToList();
            }
            return result;
        }

        private static void AddCrossing(List<CurveAndSegmentInfo> result, Line crossing, CurveAndSegmentBase curveInfo, SegmentInfo seg,
            string openingUid, string joinedOpeningUid, Element element = null)
        {
            XYZ point = CrossPoint(crossing, curveInfo?.C as Line, 0);
            if (point != null)
            {
                result.Add(new CurveAndSegmentInfo(curveInfo, seg, point, element, openingUid, joinedOpeningUid));
            }
        }

        /// <summary>
        /// The point where the two lines meet (their closest points lie together), on the first
        /// within its bounds and on the second within its bounds widened by reach; null when they
        /// are parallel or pass each other.
        /// </summary>
        public static XYZ CrossPoint(Line first, Line second, double reach, double tolerance = Tolerance)
        {
            if (first == null || second == null)
            {
                return null;
            }
            XYZ d1 = first.Direction;
            XYZ d2 = second.Direction;
            double b = d1.DotProduct(d2);
            double denominator = 1 - b * b;
            if (denominator < 1e-9)
            {
                return null;
            }
            XYZ w = first.Origin - second.Origin;
            double d = d1.DotProduct(w);
            double e = d2.DotProduct(w);
            double s = (b * e - d) / denominator;
            double t = (e - b * d) / denominator;
            XYZ p = first.Origin + d1 * s;
            XYZ q = second.Origin + d2 * t;
            if (p.DistanceTo(q) > 1.0 / 256.0)
            {
                return null;
            }
            if (!Within(first, s, tolerance) || !Within(second, t, reach + tolerance))
            {
                return null;
            }
            return p;
        }

        private static bool Within(Line line, double parameter, double tolerance)
        {
            if (!line.IsBound)
            {
                return true;
            }
            double p0 = (line.GetEndPoint(0) - line.Origin).DotProduct(line.Direction);
            double p1 = (line.GetEndPoint(1) - line.Origin).DotProduct(line.Direction);
            return parameter >= Math.Min(p0, p1) - tolerance && parameter <= Math.Max(p0, p1) + tolerance;
        }

        #endregion

        #region Extremes

        /// <summary>The point of the frame's lines that lies lowest along bottomToTop.</summary>
        public XYZ GetLowestPoint(Document doc, XYZ bottomToTop)
        {
            return AllPoints().OrderBy(x => x.DotProduct(bottomToTop)).FirstOrDefault();
        }

        public XYZ GetHighestPoint(Document doc, XYZ bottomToTop)
        {
            return AllPoints().OrderByDescending(x => x.DotProduct(bottomToTop)).FirstOrDefault();
        }

        private IEnumerable<XYZ> AllPoints()
        {
            var curves = Top.Select(x => x.C).Concat(Bottom.Select(x => x.C)).Concat(VerticalAndOpenings.Select(x => x.C));
            foreach (Curve curve in curves.Where(x => x != null && x.IsBound))
            {
                yield return curve.GetEndPoint(0);
                yield return curve.GetEndPoint(1);
            }
        }

        #endregion

        #region Verticals meeting horizontal members

        /// <summary>For each bottom plate line, the verticals standing on it, ordered along the line.</summary>
        public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetBottomIntersections()
        {
            return Bottom.Select(x => Tuple.Create(x, Meeting(x.C, x.Seg?.UID, false))).ToList();
        }

        /// <summary>For each top plate line, the verticals running up to it, ordered along the line.</summary>
        public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetTopIntersections()
        {
            return Top.Select(x => Tuple.Create(x, Meeting(x.C, x.Seg?.UID, true))).ToList();
        }

        /// <summary>For each segment of the frame's top cover, the verticals under it.</summary>
        public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetTopCoverIntersections(TotalFrame totalWallFrame, Document doc)
        {
            var segments = new List<TopProfileSegment>();
            segments.AddRange(totalWallFrame?.TopCover?.LeftSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            segments.AddRange(totalWallFrame?.TopCover?.RightSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            return segments.Where(x => x?.ProfileCurve?.GetCurve() != null)
                .Select(x => new CurveAndTopProfileSegment(x.ProfileCurve.GetCurve(), x))
                .Select(x => Tuple.Create(x, Meeting(x.C, null, true))).ToList();
        }

        /// <summary>For each segment of the frame's bottom pad, the verticals over it.</summary>
        public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetBottomPadIntersections(TotalFrame totalWallFrame, Document doc)
        {
            var segments = new List<BottomProfileSegment>();
            segments.AddRange(totalWallFrame?.BottomPad?.LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            segments.AddRange(totalWallFrame?.BottomPad?.RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            return segments.Where(x => x?.ProfileCurve?.GetCurve() != null)
                .Select(x => new CurveAndBottomProfileSegment(x.ProfileCurve.GetCurve(), x))
                .Select(x => Tuple.Create(x, Meeting(x.C, null, false))).ToList();
        }

        /// <summary>
        /// For each sill of the frame's openings, the verticals that meet it: from above (the
        /// opening's sides) with fromAbove, else from below (the cripples under it).
        /// </summary>
        public List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetSillIntersections(TotalFrame totalWallFrame, Document doc,
            bool runFromDrawSill, bool calledFromTopCover)
        {
            var result = new List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            XYZ bottomToTop = totalWallFrame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            foreach (FrameOpening opening in totalWallFrame?.GetSingleFrameOpenings() ?? new List<FrameOpening>())
            {
                FrameOpeningSegment sill = opening.OpeningSill?.BottomSegment;
                Curve curve = sill?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                Element element = sill.GetAllBeams(doc).FirstOrDefault();
                var hits = Meeting(curve, null, false, bottomToTop, runFromDrawSill ? 1 : -1);
                result.Add(Tuple.Create(new CurveAndFrameOpeningSegment(curve, sill, element), hits));
            }
            return result;
        }

        /// <summary>
        /// For each header beam of the given kind in the frame's openings, the verticals that meet
        /// it: from above (the cripples over it) with fromAbove, else from below (the trimmers).
        /// </summary>
        public List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetHeaderIntersections(TotalFrame totalWallFrame, Document doc,
            StudType headerStudType, bool fromAbove, bool onlyOwnOpening = false)
        {
            var result = new List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            XYZ bottomToTop = totalWallFrame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            foreach (FrameOpening opening in totalWallFrame?.GetSingleFrameOpenings() ?? new List<FrameOpening>())
            {
                var beams = opening.GetHeaderBeams(doc);
                beams.AddRange(opening.GetTopSupportHeaderBeams(doc));
                foreach (FamilyInstance beam in beams.Where(x => x != null && StudTypeOf(totalWallFrame, x) == headerStudType))
                {
                    Curve curve = (beam.Location as LocationCurve)?.Curve;
                    if (curve == null)
                    {
                        continue;
                    }
                    var hits = Meeting(curve, null, fromAbove, bottomToTop, fromAbove ? 1 : -1);
                    if (onlyOwnOpening)
                    {
                        string uid = opening.OpeningInfo?.OpeningUID;
                        hits = hits.Where(x => string.IsNullOrWhiteSpace(x.Item2.OpeningUid) || x.Item2.OpeningUid == uid).ToList();
                    }
                    result.Add(Tuple.Create(beam, hits));
                }
            }
            return result;
        }

        private static StudType StudTypeOf(TotalFrame frame, FamilyInstance beam)
        {
            frame.FindAnySegmentByBeamUid(beam.UniqueId, out StudType studType);
            return studType;
        }

        /// <summary>For each nogging piece, the verticals it runs between.</summary>
        public List<Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetNoggingsIntersections(List<HorizontalFrameSegment> noggings)
        {
            return (noggings ?? new List<HorizontalFrameSegment>()).Where(x => x?.ProfileCurve?.GetCurve() != null)
                .Select(x => Tuple.Create(x, Meeting(x.ProfileCurve.GetCurve(), null, false))).ToList();
        }

        /// <summary>For each added horizontal member of the frame (its beam and its data), the verticals it crosses or meets.</summary>
        public List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetAddhorIntersections(TotalFrame totalWallFrame, Document doc)
        {
            var result = new List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            foreach (AdditionalElementCreateData data in totalWallFrame?.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
            {
                foreach (FamilyInstance beam in data.GetAllBeams(doc).Where(x => x != null))
                {
                    Curve curve = (beam.Location as LocationCurve)?.Curve;
                    if (curve != null)
                    {
                        result.Add(Tuple.Create(Tuple.Create(beam, data), Meeting(curve, null, false)));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The verticals that meet the horizontal curve, ordered from its start: a vertical that
        /// names the segment by uid (as the top or bottom it runs to) always meets it; others meet
        /// it where their line (within reach of its ends) crosses the curve. With a side, only the
        /// verticals that lie on that side of the curve along bottomToTop (+1 above, -1 below).
        /// </summary>
        private List<Tuple<XYZ, CurveAndVerticalSegment>> Meeting(Curve horizontal, string segmentUid, bool verticalRunsUp,
            XYZ bottomToTop = null, int side = 0)
        {
            var result = new List<Tuple<XYZ, CurveAndVerticalSegment>>();
            Line line = horizontal as Line;
            if (line == null)
            {
                return result;
            }
            foreach (CurveAndVerticalSegment vertical in VerticalAndOpenings)
            {
                Line verticalLine = vertical.C as Line;
                if (verticalLine == null || IsHorizontalMember(vertical))
                {
                    continue;
                }
                bool named = segmentUid != null && vertical.Seg != null &&
                             (verticalRunsUp ? vertical.Seg.TopUID == segmentUid : vertical.Seg.BottomUID == segmentUid);
                XYZ point = CrossPoint(line, verticalLine, named ? double.MaxValue / 4 : ReachTolerance);
                if (point == null)
                {
                    continue;
                }
                if (side != 0 && bottomToTop != null)
                {
                    XYZ middle = (verticalLine.GetEndPoint(0) + verticalLine.GetEndPoint(1)) / 2;
                    if ((middle - point).DotProduct(bottomToTop) * side <= 0)
                    {
                        continue;
                    }
                }
                result.Add(Tuple.Create(point, vertical));
            }
            XYZ start = line.GetEndPoint(0);
            return result.OrderBy(x => x.Item1.DistanceTo(start)).ToList();
        }

        /// <summary>The headers and sills stand among the verticals as the openings' outlines; they meet nothing here.</summary>
        private static bool IsHorizontalMember(CurveAndVerticalSegment item)
        {
            string tag = item.Seg?.TMP_TAG;
            return tag == "HEADER" || tag == "SILL" || tag == "SlopedHeaderSill";
        }

        #endregion
    }
}
