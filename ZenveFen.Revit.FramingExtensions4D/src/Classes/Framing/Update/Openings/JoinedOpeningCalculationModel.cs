using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// The geometry a joined opening is framed by: its openings from left to right, and the
    /// headers and sills they share. Neighbouring openings share one header (one sill) when their
    /// tops (bottoms) run on at the same height and the members of the gap between them let a
    /// header (sill) pass (<see cref="CommonVerticalSegmentsBetweenJoinedOpenings.AllowsToPassCenterOnTop"/>,
    /// <see cref="CommonVerticalSegmentsBetweenJoinedOpenings.AllowsToPassCenterOnBottom"/>, with
    /// the gap's centre trimmer type). A shared segment runs from the left end of its first
    /// opening's top (bottom) line, offsets included, to the right end of its last one's, and
    /// lists the in-betweens at its two outer sides and those it crosses.
    /// </summary>
    public class JoinedOpeningCalculationModel
    {
        /// <summary>How far apart (ft) two ends may be in height and still run on.</summary>
        public const double HeightTolerance = 0.001;

        private readonly JoinedFrameOpening _jOpening;
        private readonly List<InBetweenVerticalOpeningJoin> _inBetweens;
        private readonly FrameVectorBase _fv;
        private readonly double _coreLayerWidth;
        private readonly JoinedOpeningUpdater _updater;

        public JoinedOpeningCalculationModel(JoinedFrameOpening jOpening, List<InBetweenVerticalOpeningJoin> inBetweens,
            FrameVectorBase fv, double coreLayerWidth, JoinedOpeningUpdater updater)
        {
            _jOpening = jOpening;
            _inBetweens = inBetweens ?? new List<InBetweenVerticalOpeningJoin>();
            _fv = fv;
            _coreLayerWidth = coreLayerWidth;
            _updater = updater;
        }

        /// <summary>Whether any opening of the join is to get a header (its top side is framed).</summary>
        public bool IsTopValid()
        {
            return GetOrderedOpenings().Any(IsTopFramed);
        }

        /// <summary>Whether any opening of the join is to get a sill (its bottom side is framed).</summary>
        public bool IsBottomValid()
        {
            return GetOrderedOpenings().Any(IsBottomFramed);
        }

        public SharedSegmentDatabase CalculateHeaderPool(Document doc, StudType headerStudType)
        {
            return Calculate(true, headerStudType);
        }

        public SharedSegmentDatabase CalculateSillPool(Document doc)
        {
            return Calculate(false, GLOBAL_SETTINGS.StandartHeaderStudType);
        }

        /// <summary>
        /// The shared headers; with includeSingle false only those that span more than one opening.
        /// </summary>
        public List<SharedOpeningSegmentWithInBetweens> GetTopLinesSpanningOpenings(Document doc, StudType headerStudType, bool includeSingle)
        {
            return Calculate(true, headerStudType).SharedSegments
                .Where(x => includeSingle || x.SharedSegment.SharedBetween.Count > 1).ToList();
        }

        /// <summary>
        /// The shared sills; with includeSingle false only those that span more than one opening.
        /// </summary>
        public List<SharedOpeningSegmentWithInBetweens> GetBottomLinesSpanningOpenings(Document doc, bool includeSingle)
        {
            return Calculate(false, GLOBAL_SETTINGS.StandartHeaderStudType).SharedSegments
                .Where(x => includeSingle || x.SharedSegment.SharedBetween.Count > 1).ToList();
        }

        /// <summary>
        /// Merges, in place, neighbouring lines (in the order given) whose facing ends lie within
        /// the tolerance of each other (with requireSameHeight, also measured along bottomToTop
        /// only) into one line over both, owned by the openings of both. With requirePassing a pair
        /// is merged only when the gap between the two last and first openings lets a header (isTop)
        /// or a sill pass.
        /// </summary>
        public void JoinNeigboursWithTolerance(List<SharedBetweenOpenings<Line>> lines, double tolerance, XYZ bottomToTop,
            bool isTop, StudType headerStudType, bool requirePassing, bool requireSameHeight)
        {
            if (lines == null || lines.Count < 2)
            {
                return;
            }
            var leftToRight = _fv?.LeftToRight;
            var tol = Math.Max(tolerance, 0) + 1e-9;
            int i = 0;
            while (i + 1 < lines.Count)
            {
                var left = lines[i];
                var right = lines[i + 1];
                if (CanMerge(left, right, tol, bottomToTop, leftToRight, isTop, headerStudType, requirePassing, requireSameHeight))
                {
                    var start = LeftEnd(left.SharedItem, leftToRight);
                    var end = RightEnd(right.SharedItem, leftToRight);
                    var owners = left.SharedBetween.Concat(right.SharedBetween).Distinct().ToList();
                    lines[i] = new SharedBetweenOpenings<Line>(Line.CreateBound(start, end), owners);
                    lines.RemoveAt(i + 1);
                }
                else
                {
                    i++;
                }
            }
        }

        private bool CanMerge(SharedBetweenOpenings<Line> left, SharedBetweenOpenings<Line> right, double tol, XYZ bottomToTop,
            XYZ leftToRight, bool isTop, StudType headerStudType, bool requirePassing, bool requireSameHeight)
        {
            if (left?.SharedItem == null || right?.SharedItem == null)
            {
                return false;
            }
            var a = RightEnd(left.SharedItem, leftToRight);
            var b = LeftEnd(right.SharedItem, leftToRight);
            bool close = requireSameHeight && bottomToTop != null
                ? Math.Abs((b - a).DotProduct(bottomToTop.Normalize())) <= Math.Max(tol, HeightTolerance)
                : a.DistanceTo(b) <= tol;
            if (!close)
            {
                return false;
            }
            if (!requirePassing)
            {
                return true;
            }
            var gap = FindGap(left.SharedBetween.LastOrDefault(), right.SharedBetween.FirstOrDefault());
            return gap != null && AllowsToPass(gap, isTop, headerStudType);
        }

        private SharedSegmentDatabase Calculate(bool top, StudType headerStudType)
        {
            var result = new SharedSegmentDatabase();
            var openings = GetOrderedOpenings();
            var bottomToTop = _fv?.BottomToTop;
            var leftToRight = _fv?.LeftToRight;
            List<FrameOpening> run = null;
            Line runLine = null;
            foreach (var opening in openings)
            {
                bool framed = top ? IsTopFramed(opening) : IsBottomFramed(opening);
                Line line = framed ? GetLine(opening, top) : null;
                if (line == null)
                {
                    Close(result, run, runLine);
                    run = null;
                    runLine = null;
                    continue;
                }
                if (run != null)
                {
                    var a = RightEnd(runLine, leftToRight);
                    var b = LeftEnd(line, leftToRight);
                    bool sameHeight = bottomToTop == null || Math.Abs((b - a).DotProduct(bottomToTop.Normalize())) <= HeightTolerance;
                    var gap = FindGap(run.Last().OpeningInfo?.OpeningUID, opening.OpeningInfo?.OpeningUID);
                    if (sameHeight && gap != null && AllowsToPass(gap, top, headerStudType))
                    {
                        run.Add(opening);
                        runLine = Line.CreateBound(LeftEnd(runLine, leftToRight), RightEnd(line, leftToRight));
                        continue;
                    }
                    Close(result, run, runLine);
                }
                run = new List<FrameOpening> { opening };
                runLine = line;
            }
            Close(result, run, runLine);
            return result;
        }

        private void Close(SharedSegmentDatabase result, List<FrameOpening> run, Line runLine)
        {
            if (run == null || run.Count == 0 || runLine == null)
            {
                return;
            }
            var uids = run.Select(x => x.OpeningInfo?.OpeningUID).ToList();
            var shared = new SharedSegmentDatabase.SharedOpeningSegment
            {
                SharedBetween = uids,
                Segment = new FrameOpeningSegment { ProfileCurve = new ProfileCurve(runLine) }
            };
            var inBetweens = new List<InBetweenVerticalOpeningJoin>();
            var outerLeft = _inBetweens.FirstOrDefault(x => x?.InBetween?.Right?.Item == uids.First());
            if (outerLeft != null)
            {
                inBetweens.Add(outerLeft);
            }
            for (int i = 0; i + 1 < uids.Count; i++)
            {
                var gap = FindGap(uids[i], uids[i + 1]);
                if (gap != null && !inBetweens.Contains(gap))
                {
                    inBetweens.Add(gap);
                }
            }
            var outerRight = _inBetweens.FirstOrDefault(x => x?.InBetween?.Left?.Item == uids.Last());
            if (outerRight != null && !inBetweens.Contains(outerRight))
            {
                inBetweens.Add(outerRight);
            }
            result.SharedSegments.Add(new SharedOpeningSegmentWithInBetweens(shared, inBetweens));
        }

        private bool AllowsToPass(InBetweenVerticalOpeningJoin gap, bool top, StudType headerStudType)
        {
            try
            {
                var center = gap.Config?.Trimmer?.CenterCustom;
                return top
                    ? gap.InBetween.AllowsToPassCenterOnTop(center, true, headerStudType)
                    : gap.InBetween.AllowsToPassCenterOnBottom(center, true);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The in-between with the left opening on its left and the right one on its right.</summary>
        private InBetweenVerticalOpeningJoin FindGap(string leftUid, string rightUid)
        {
            if (string.IsNullOrEmpty(leftUid) || string.IsNullOrEmpty(rightUid))
            {
                return null;
            }
            return _inBetweens.FirstOrDefault(x => x?.InBetween?.Left?.Item == leftUid && x.InBetween.Right?.Item == rightUid);
        }

        /// <summary>
        /// The openings of the join from left to right: in the order of the in-betweens (each
        /// in-between has the opening before it on its left), else by their centres along the
        /// frame; openings the in-betweens do not name follow in that order.
        /// </summary>
        public List<FrameOpening> GetOrderedOpenings()
        {
            var openings = (_jOpening?.OpeningsInJoin ?? new List<FrameOpening>()).Where(x => x?.OpeningInfo != null).ToList();
            var byUid = openings.GroupBy(x => x.OpeningInfo.OpeningUID ?? "").ToDictionary(g => g.Key, g => g.First());
            var result = new List<FrameOpening>();
            foreach (var inBetween in _inBetweens)
            {
                var uid = inBetween?.InBetween?.Right?.Item;
                if (uid != null && byUid.TryGetValue(uid, out var opening) && !result.Contains(opening))
                {
                    result.Add(opening);
                }
            }
            var rest = openings.Where(x => !result.Contains(x)).ToList();
            if (_fv?.LeftToRight != null)
            {
                rest = rest.OrderBy(x => SafeCenter(x)?.DotProduct(_fv.LeftToRight) ?? 0).ToList();
            }
            result.AddRange(rest);
            return result;
        }

        private XYZ SafeCenter(FrameOpening opening)
        {
            try
            {
                return opening.OpeningInfo.GetCenterPoint(_fv);
            }
            catch
            {
                return null;
            }
        }

        private static bool IsTopFramed(FrameOpening opening)
        {
            try
            {
                return opening?.OpeningInfo != null && opening.OpeningInfo.IsTopValid && opening.OpeningInfo.IsOpeningTopSideValid();
            }
            catch
            {
                return false;
            }
        }

        private static bool IsBottomFramed(FrameOpening opening)
        {
            try
            {
                return opening?.OpeningInfo != null && opening.OpeningInfo.IsBottomValid && opening.OpeningInfo.IsOpeningBottomSideValid();
            }
            catch
            {
                return false;
            }
        }

        private Line GetLine(FrameOpening opening, bool top)
        {
            try
            {
                return top
                    ? opening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_fv, opening)
                    : opening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(_fv, opening);
            }
            catch
            {
                return null;
            }
        }

        private static XYZ LeftEnd(Line line, XYZ leftToRight)
        {
            var p0 = line.GetEndPoint(0);
            var p1 = line.GetEndPoint(1);
            return leftToRight == null || p0.DotProduct(leftToRight) <= p1.DotProduct(leftToRight) ? p0 : p1;
        }

        private static XYZ RightEnd(Line line, XYZ leftToRight)
        {
            var p0 = line.GetEndPoint(0);
            var p1 = line.GetEndPoint(1);
            return leftToRight == null || p0.DotProduct(leftToRight) <= p1.DotProduct(leftToRight) ? p1 : p0;
        }
    }
}
