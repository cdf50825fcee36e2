/*
 * Builds the segment-and-node model of one side of a framing profile from Revit curves, then trims
 * the segments that openings cut. FillSegmentsAndNodes orders the curves left to right on the
 * datum plane and can split them at a centre point. It creates segments through caller-supplied
 * factories and links each pair of neighbours through a node by UID. FillUncutSegments then reads
 * those filled lists, so it must run afterwards: it builds segments for the whole, uncut curves
 * and hands them to FillUncutInfo, which links each to the cut segments lying on it and pulls
 * their opening-side ends back by trimmer widths and offsets. SetSegmentSlopedFaceInfo copies
 * sloped-face settings onto segments whose curve matches the lookup passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.GeometryAnalyzer.Analyzers;
using static ZenveFen.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using ZenveFen.Geometry;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Frame;

using SerializableXYZ = ZenveFen.Revit.Extentions.Serialization.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Shared base that holds the datum plane, frame, host and core layer width used by every fill
    /// step; callers pass the concrete segment and node types as T and Y, and the lists to fill.
    /// </summary>
    public class ProfileModelCalculatorBase
    {
        /// <summary>
        /// Supplies the LeftToRight and BottomToTop directions used for ordering, splitting, pitch,
        /// node heights and opening edges.
        /// </summary>
        protected FrameDatumPlane DatumPlane;
        protected XYZ ProfileTopCenterPoint;
        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;
        /// <summary>
        /// Passed to the trimmer's pass-through distance calculation when a cut end lies at a
        /// joined opening.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Lookup of curves carrying sloped-face settings; when it is null,
        /// SetSegmentSlopedFaceInfo changes nothing.
        /// </summary>
        private ProfileEdgeCurvesWithSlopedFaceInfo _profileCurvesWithJoinedSlopedFaceInfo;
        /// <summary>
        /// When false, FillSegmentsAndNodes neither splits at the centre nor forms a right group,
        /// but node DLR is still measured from a non-null centre.
        /// </summary>
        public bool UseCenterAnSplitToLeftRightSegmnetGroups = true;

        /// <summary>
        /// Only stores its arguments; no geometry is computed until a fill method is called.
        /// </summary>
        public ProfileModelCalculatorBase(FrameDatumPlane datumPlane, XYZ profileCenterPoint, TotalFrame frame,
            FramingHost frameHost, double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
        {
            _profileCurvesWithJoinedSlopedFaceInfo = profileCurvesWithJoinedSlopedFaceInfo;
            DatumPlane = datumPlane;
            ProfileTopCenterPoint = profileCenterPoint;
            _frame = frame;
            _frameHost = frameHost;
            _coreLayerWidth = coreLayerWidth;
        }
        #region Segments and nodes from the profile's curves
        /// <summary>
        /// One tolerance serves for direction checks, the split window, the pitch comparison that
        /// decides vertical studs, and node height comparisons.
        /// </summary>
        private const double SplitTolerance = 1e-6;

        /// <summary>
        /// Makes the segments and nodes of one side of a profile. The curves are ordered from the
        /// frame's left end to its right, each running left to right. With a centre (and split
        /// groups on), the curve under the centre is split there; the segments left of the centre
        /// go to the left group, numbered from the left end, and the others to the right group,
        /// numbered from the right end (the group's list runs from the right end too). Without one
        /// every segment is in the left group. A node stands where two segments meet: left nodes
        /// from the left end to the centre, then right nodes from the right end to the centre.
        /// </summary>
        protected void FillSegmentsAndNodes<T, Y>(IEnumerable<Curve> curves, XYZ center, bool rotateBySlope, bool disableDlr,
            Func<Curve, int, FrameSide, T> newLeftSegment, Func<Curve, int, FrameSide, T> newRightSegment,
            Func<Y> newLeftNode, Func<Y> newRightNode, List<T> leftSegments, List<T> rightSegments, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            // Every position below is a dot product with one of these two directions, so curves
            // are compared by where they lie along the frame and how high they are, not by raw
            // coordinates.
            XYZ leftToRight = DatumPlane.LeftToRight;
            XYZ bottomToTop = DatumPlane.BottomToTop;
            // After this call each curve runs left to right and the list is sorted by curve
            // middles, which the group split and the node pairing both rely on.
            var ordered = GetCurvesFromLeftToRight(curves, leftToRight);
            // Splitting needs both a centre and the flag; otherwise the whole side becomes a
            // single left group.
            bool split = center != null && UseCenterAnSplitToLeftRightSegmnetGroups;
            if (split)
            {
                // Cutting the curve under the centre makes every curve lie wholly on one side of
                // it, so counting by middle below gives a clean boundary.
                ordered = SplitAt(ordered, center.DotProduct(leftToRight), leftToRight);
            }

            var all = new List<T>();
            // The list is sorted by middle, so the curves left of the centre are exactly the first
            // leftCount. Example: middles at 2, 5 and 9 with the centre at 6 give leftCount 2.
            int leftCount = split
                ? ordered.Count(x => MiddleAlong(x, leftToRight) < center.DotProduct(leftToRight))
                : ordered.Count;
            for (int i = 0; i < ordered.Count; i++)
            {
                bool isLeft = i < leftCount;
                var segment = isLeft
                    ? newLeftSegment(ordered[i], i, FrameSide.Left)
                    : newRightSegment(ordered[i], ordered.Count - 1 - i, FrameSide.Right);
                // Pitch comes from the chord between the curve's endpoints, so an arc gets the
                // slope of its chord, not of its tangent.
                XYZ vector = ordered[i].GetEndPoint(1) - ordered[i].GetEndPoint(0);
                segment.Pitch = BeamCreator.GetSlope(vector, leftToRight, bottomToTop, rotateBySlope, out double pitchOnZPlane);
                segment.PitchOnZPlane = pitchOnZPlane;
                segment.Length = ordered[i].Length;
                // End flags refer to the whole ordered side, not to each group: only the first and
                // last curves are ends.
                segment.IsEndLeft = i == 0;
                segment.IsEndRight = i == ordered.Count - 1;
                all.Add(segment);
            }

            leftSegments.AddRange(all.Take(leftCount));
            // Reversing makes the right list start at the right end, matching the right-side
            // numbering.
            rightSegments.AddRange(all.Skip(leftCount).Reverse());

            var leftNodes = new List<Y>();
            var rightNodes = new List<Y>();
            Y highest = null;
            double highestLevel = double.MinValue;
            // A node joins each pair of neighbours, so n segments give n - 1 nodes, and 0 or 1
            // segment gives none.
            for (int i = 0; i + 1 < all.Count; i++)
            {
                var onLeft = all[i];
                var onRight = all[i + 1];
                // The pair at index leftCount - 1, made of the last left and the first right
                // segment, still counts as left. With leftCount 2 and 3 segments, both nodes are
                // left nodes.
                var node = i < leftCount ? newLeftNode() : newRightNode();
                node.LeftSegmentUID = onLeft.UID;
                node.RightSegmentUID = onRight.UID;
                onLeft.RightNodeUID = node.UID;
                onRight.LeftNodeUID = node.UID;
                // A stud is needed only where the pitch changes across the node by more than the
                // tolerance.
                node.NeedsVerticalStud = Math.Abs(onLeft.Pitch - onRight.Pitch) > SplitTolerance;
                // The node sits at the right-hand segment's start, which after ordering and
                // splitting meets the left-hand segment's end.
                XYZ point = onRight.ProfileCurve.GetStartPoint();
                // DLR is the distance from the centre along the frame, ignoring height. A node at
                // 3 with the centre at 6 gets 3; it is 0 when disabled or when there is no centre.
                node.DLR = disableDlr || center == null ? 0 : Math.Abs((point - center).DotProduct(leftToRight));
                // The comparison is strict beyond the tolerance, so among nodes at nearly the same
                // height the leftmost stays the highest.
                if (point.DotProduct(bottomToTop) > highestLevel + SplitTolerance)
                {
                    highestLevel = point.DotProduct(bottomToTop);
                    highest = node;
                }
                (i < leftCount ? leftNodes : rightNodes).Add(node);
            }

            if (highest != null)
            {
                highest.IsHighestRidge = true;
            }

            // Right nodes were gathered left to right; reversing makes them run from the right end
            // toward the centre, as the summary above states.
            rightNodes.Reverse();
            profileNodes.AddRange(leftNodes);
            profileNodes.AddRange(rightNodes);
        }

        /// <summary>The curves running left to right, ordered by their middles from the left end.</summary>
        protected static List<Curve> GetCurvesFromLeftToRight(IEnumerable<Curve> curves, XYZ leftToRight)
        {
            // Null input gives an empty list and null curves are dropped. A curve whose end lies
            // left of its start by more than the tolerance is reversed; a curve with no run along
            // the frame, such as a vertical one, is kept as it is.
            return (curves ?? Enumerable.Empty<Curve>()).Where(x => x != null)
                .Select(x => x.GetEndPoint(1).DotProduct(leftToRight) < x.GetEndPoint(0).DotProduct(leftToRight) - SplitTolerance ? x.CreateReversed() : x)
                .OrderBy(x => MiddleAlong(x, leftToRight))
                .ToList();
        }

        private static double MiddleAlong(Curve curve, XYZ direction)
        {
            // Takes the point at the normalized middle of the parameter range and projects it onto
            // the direction.
            return curve.Evaluate(0.5, true).DotProduct(direction);
        }

        /// <summary>The curve that runs across the place (along direction) is split into two there.</summary>
        private static List<Curve> SplitAt(List<Curve> ordered, double place, XYZ direction)
        {
            // Expects curves already running with the direction, so start is at most end along it.
            var result = new List<Curve>();
            foreach (var curve in ordered)
            {
                double start = curve.GetEndPoint(0).DotProduct(direction);
                double end = curve.GetEndPoint(1).DotProduct(direction);
                // A curve is left whole when the place lies outside it or within the tolerance of
                // an end, which would otherwise leave a piece of almost zero length.
                if (place <= start + SplitTolerance || place >= end - SplitTolerance)
                {
                    result.Add(curve);
                    continue;
                }

                // Bisects the normalized parameter for the point whose projection equals the
                // place. This assumes the projection grows along the curve; 60 halvings shrink the
                // interval to 2^-60 of the range.
                double low = 0;
                double high = 1;
                for (int i = 0; i < 60; i++)
                {
                    double mid = (low + high) / 2;
                    if (curve.Evaluate(mid, true).DotProduct(direction) < place) low = mid;
                    else high = mid;
                }

                // Bisection works in normalized parameters, but MakeBound and Evaluate with false
                // need raw ones, hence the conversion.
                double splitParameter = curve.ComputeRawParameter((low + high) / 2);
                // A line is rebuilt as two new bound lines through the split point; any other
                // curve is cloned and each clone is bounded to one side of the split parameter.
                if (curve is Line)
                {
                    XYZ point = curve.Evaluate(splitParameter, false);
                    result.Add(Line.CreateBound(curve.GetEndPoint(0), point));
                    result.Add(Line.CreateBound(point, curve.GetEndPoint(1)));
                }
                else
                {
                    var first = curve.Clone();
                    first.MakeBound(curve.GetEndParameter(0), splitParameter);
                    var second = curve.Clone();
                    second.MakeBound(splitParameter, curve.GetEndParameter(1));
                    result.Add(first);
                    result.Add(second);
                }
            }

            // Order is kept: each split curve's two pieces take its place in sequence, left piece
            // first.
            return result;
        }

        /// <summary>
        /// The side's whole plates (its curves before openings cut them), linked to the segments cut
        /// from them; none when nothing cut the side.
        /// </summary>
        protected List<T> FillUncutSegments<T, Y>(IEnumerable<Curve> uncutCurves, Func<Curve, int, FrameSide, T> newSegment, List<T> leftSegments,
            List<T> rightSegments, List<Y> profileNodes, bool isProfileRecalculated)
            where T : ProfileSegment where Y : ProfileNode
        {
            // Reads curves of the segments already made by FillSegmentsAndNodes, so that method
            // must have filled leftSegments and rightSegments first.
            var ordered = GetCurvesFromLeftToRight(uncutCurves, DatumPlane.LeftToRight);
            var cut = leftSegments.Concat(rightSegments).Select(x => x.ProfileCurve.GetCurve()).ToList();
            // If every whole curve matches some cut segment's curve in either direction, no
            // opening cut this side and there is nothing to link.
            if (ordered.Count == 0 || ordered.All(x => cut.Any(y => y.IsCurvesEqualAnyDirection(x))))
            {
                return new List<T>();
            }

            // Every uncut segment is first created as left and numbered by its order;
            // FillUncutInfo may reassign the side.
            var uncut = ordered.Select((x, i) => newSegment(x, i, FrameSide.Left)).ToList();
            // A frame with no opening list is treated as having none, so only linking, length and
            // pitch are set and no end is moved.
            FillUncutInfo(_frameHost.Document, _frame.FrameOpenings ?? new List<FrameOpening>(), uncut, leftSegments, rightSegments, profileNodes,
                false, isProfileRecalculated);
            return uncut;
        }
        #endregion

        #region Segments and Nodes fill
        /// <summary>
        /// Links each uncut segment to the cut segments lying on it, then moves cut ends that stop
        /// at an opening. The outer try swallows any failure, which silently ends work on the
        /// remaining uncut segments.
        /// </summary>
        protected void FillUncutInfo<T, Y>(Document doc, List<FrameOpening> frameOpenings, List<T> uncutSegments, List<T> leftSegments, List<T> rightSegments, List<Y> profileNodes, bool prioritizeCorrectBehaviourForDifferentHorSlopedOffsets,
            bool isProfileRecaclulatedBecauseOfDifferentOffsetsOrRotateBySlope)
            where T : ProfileSegment where Y : ProfileNode
        {
            try
            {
                foreach (T uncut in uncutSegments)
                {
                    var uncutLine = uncut.ProfileCurve.GetLine();
                    var curvesThatCutThisUncut = new List<T>();
                    // Left segments run left to right; those whose lines overlap the uncut line
                    // are taken first.
                    curvesThatCutThisUncut.AddRange(
                        leftSegments?.FindAll(
                            x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Overlap)?.ToList());
                    // The right list runs from the right end, so its matches are reversed to keep
                    // the gathered cuts ordered left to right.
                    var leftCurves = rightSegments?
                        .FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Overlap)?.ToList();
                    if (leftCurves != null) leftCurves.Reverse();
                    curvesThatCutThisUncut.AddRange(leftCurves);

                    if (curvesThatCutThisUncut.Count > 0)
                    {
                        // Joined openings are expanded into their single openings, so the
                        // nearest-opening search below looks at every individual opening.
                        var allOpeningsInSingleOpenings = frameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false))
                            .ToList();

                        // A single cut equal to the whole line means nothing was removed, so that
                        // uncut segment is skipped entirely.
                        if (curvesThatCutThisUncut.Count != 1 || !uncutLine.IsCurvesEqualAnyDirection(curvesThatCutThisUncut[0].ProfileCurve.GetLine()))
                        {
                            SetUncutSegmentSide<T, Y>(uncut, curvesThatCutThisUncut);
                            // Only the leftmost cut is flagged to place the uncut segment, so it
                            // is placed once however many pieces it has.
                            curvesThatCutThisUncut[0].PlaceUncutSegment = true;
                            curvesThatCutThisUncut.ForEach(x => { x.UnCutSegment = uncut; });
                            // The uncut segment spans from the first cut's left node to the last
                            // cut's right node.
                            SetUncutProfileNodes<T, Y>(uncut, curvesThatCutThisUncut, profileNodes);
                            uncut.Length = uncutLine.ApproximateLength;

                            //pitch first cut to profile top
                            uncut.Pitch = curvesThatCutThisUncut[0].Pitch;
                            uncut.PitchOnZPlane = curvesThatCutThisUncut[0].PitchOnZPlane;

                            var uUncutStart = CurveUtils.GetEndPoint(uncutLine, 0);
                            var uUncutEnd = CurveUtils.GetEndPoint(uncutLine, 1);
                            var uUncutVector = uUncutStart.GetVector(uUncutEnd);

                            // Ends are moved only when the frame has openings; otherwise the cuts
                            // keep their curves.
                            if (allOpeningsInSingleOpenings != null && allOpeningsInSingleOpenings.Count > 0)
                            {
                                foreach (var cut in curvesThatCutThisUncut)
                                {
                                    // Each cut has its own try, so one failing cut does not stop
                                    // the others.
                                    try
                                    {
                                        var tUncutStart = cut.ProfileCurve.GetStartPoint();
                                        var tUncutEnd = cut.ProfileCurve.GetEndPoint();
                                        uUncutVector = cut.ProfileCurve.GetVector();
                                        // An end that matches neither endpoint of the whole line
                                        // was made by an opening, so only such ends are moved.
                                        var startIsNotEndPoint = !tUncutStart.IsTwoPointsEqual(uUncutStart) &&
                                                                 !tUncutStart.IsTwoPointsEqual(uUncutEnd);
                                        var endIsNotEndPoint = !tUncutEnd.IsTwoPointsEqual(uUncutStart) &&
                                                               !tUncutEnd.IsTwoPointsEqual(uUncutEnd);

                                        #region Start Modification

                                        // The cut's start was made by an opening to its left, so
                                        // the search below prefers openings whose location lies
                                        // toward the left of that start.
                                        if (startIsNotEndPoint)
                                        {
                                            
                                            var fOpening = allOpeningsInSingleOpenings
                                                .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(tUncutStart))
                                                .FirstOrDefault(op => tUncutStart
                                                    .GetVector(op.OpeningInfo.LocationPoint.GetXYZ()).IsVectorPointingToSide(_frameHost.Fv.LeftToRight.Negate()));
                                            // When no opening lies toward the left, the nearest
                                            // opening in any direction is used.
                                            if (fOpening == null)
                                            {
                                               fOpening = allOpeningsInSingleOpenings
                                                .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(tUncutStart)).FirstOrDefault();
                                            }

                                            var fOpeningCutLinesDirection =
                                                fOpening.OpeningInfo.LocationPoint.GetXYZ().GetVector(tUncutStart);
                                            fOpeningCutLinesDirection = uUncutVector;
                                            double topElementsWidth = 0;
                                            double distanceFromTopLeftCornerOfTopElement = 0;
                                            // The opening's right offset applies here because its
                                            // right side faces this cut's start.
                                            var width = fOpening.OpeningInfo.OffsetInfo.RightOffset;

                                            // Looks for a joined opening that contains the chosen
                                            // opening, whose in-between trimmer configuration then
                                            // decides the widths.
                                            var jOpeningForCut =
                                                frameOpenings.Find(
                                                    x => x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(
                                                             y => y.IsEqualOpenings(fOpening)));

                                            if (jOpeningForCut != null)
                                            {
                                                try
                                                {
                                                    //bottom 
                                                    var verticalBetweensBase =
                                                        new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    var jOpeningVerticalsInBetweens =
                                                        verticalBetweensBase.GetInBetweens(
                                                            jOpeningForCut.JoinedOpening, false);
                                                    // The in-between whose left item is this opening is
                                                    // the one on its right side, next to this cut's
                                                    // start.
                                                    var leftOpeningBetweenJJoinConfigTool =
                                                        jOpeningVerticalsInBetweens.Find(
                                                            x => x.InBetween.Left.Item == fOpening.OpeningInfo.OpeningUID);
                                                    if (leftOpeningBetweenJJoinConfigTool != null)
                                                    {
                                                        TwoElementsConnectionType twoElementsConnectionType;
                                                        // When the pass-through call returns false, its
                                                        // output widths are used: the whole width as the
                                                        // flange and the piece width plus the side width as
                                                        // the shift. Otherwise the bottom trimmer's first
                                                        // item width is used, with half of it as the shift.
                                                        if (!leftOpeningBetweenJJoinConfigTool.Config.Trimmer.GetPassThroughDistanceBottom(
                                                                _frameHost.Fv, leftOpeningBetweenJJoinConfigTool,
                                                                _frameHost.Document, _frame.CommonWallFrameInfo.ToolsSettings,
                                                                _coreLayerWidth, out var nElementsSideWidth,
                                                                out var nElementPieceToElementWidth,
                                                                out var wholeElementsWidth,
                                                                out twoElementsConnectionType, true, true))
                                                        {
                                                            topElementsWidth = wholeElementsWidth;
                                                            distanceFromTopLeftCornerOfTopElement = nElementPieceToElementWidth + nElementsSideWidth;
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                var width2 = leftOpeningBetweenJJoinConfigTool.Config.BottomTrimmer.DoublePositionJoin.GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());
                                                                if (width2 != null)
                                                                {
                                                                    distanceFromTopLeftCornerOfTopElement = (double) width2 / 2;
                                                                    topElementsWidth = (double) width2;
                                                                }
                                                            }
                                                            catch {}
                                                        }

                                                        // With side offsets excluded by the trimmer setting,
                                                        // only the element width shifts the start.
                                                        if (!leftOpeningBetweenJJoinConfigTool.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {
                                                            width = 0;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    
                                                }
                                            }
                                            else
                                            {
                                                // Without a join, the width of the innermost
                                                // elements on the opening's right side is used, and
                                                // the start shifts by half of it.
                                                topElementsWidth = fOpening.GetMostInsideElementsWidthAtBottom(doc, Frame.FrameSide.Right, _frame);
                                                distanceFromTopLeftCornerOfTopElement = topElementsWidth / 2;
                                            }

                                            var uncutProfileNode =
                                                profileNodes.Find(x => x.UID == cut.LeftNodeUID);

                                            // The node at the cut start loses its DLR, and the
                                            // start slope is taken from the cut's direction in the
                                            // frame.
                                            if (uncutProfileNode != null)
                                            {
                                                uncutProfileNode.DLR = 0;
                                                cut.SlopeP0 = BeamCreator.GetSlope(cut.ProfileCurve.GetVector(),
                                                    _frame.CommonWallFrameInfo.FrameV);
                                            }

                                            // When the width parameter sets the opening's size,
                                            // the start is measured from the opening's right edge,
                                            // its centre plus half its width along LeftToRight.
                                            if (fOpening.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                tUncutStart = fOpening.OpeningInfo.LocationPoint.GetXYZ() +
                                                              DatumPlane.LeftToRight * fOpening.OpeningInfo.Width / 2;
                                            }

                                            // The shift is given along LeftToRight and converted
                                            // into a distance along the cut's own direction, so on
                                            // a sloped cut it is applied along the slope.
                                            var newStart = tUncutStart + fOpeningCutLinesDirection * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(width + distanceFromTopLeftCornerOfTopElement, DatumPlane.LeftToRight, fOpeningCutLinesDirection);

                                            var newLine = newStart.NewLineBound(tUncutEnd);
                                            cut.ProfileCurve.SetCurve(newLine);
                                            // The moved start is kept, because the end step below
                                            // builds its new line from it; start must therefore be
                                            // done before end.
                                            tUncutStart = newStart;
                                            cut.StartIsCuttedByOpening = true;
                                            cut.StartIsCuttedFlange = topElementsWidth;

                                            // When the opening's bottom side is not valid, a
                                            // bottom uncut segment's start follows the cut start
                                            // and its length is recomputed.
                                            if (!fOpening.OpeningInfo.IsOpeningBottomSideValid() &&
                                                uncut is BottomProfileSegment)
                                            {
                                                
                                                uncut.ProfileCurve.SetCurve(tUncutStart.NewLineBound(uncut.ProfileCurve.GetEndPoint()));
                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }

                                            // Records the new start as lengthened by other
                                            // elements, along LeftToRight.
                                            cut.LeftLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, newStart,
                                                EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }

                                        #endregion

                                        #region End Modification

                                        // The end step mirrors the start step: it prefers openings
                                        // toward the right, uses the left offset, and matches the
                                        // in-between by its right item.
                                        if (endIsNotEndPoint)
                                        {
                                            var fOpening = allOpeningsInSingleOpenings
                                                .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(tUncutEnd))
                                                .FirstOrDefault(op => tUncutEnd
                                                    .GetVector(op.OpeningInfo.LocationPoint.GetXYZ()).IsVectorPointingToSide(_frameHost.Fv.LeftToRight));

                                            if (fOpening == null)
                                            {
                                                fOpening = allOpeningsInSingleOpenings
                                                    .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(tUncutEnd)).FirstOrDefault();
                                            }

                                            double topElementsWidth = 0;
                                            double distanceFromTopLeftCornerOfTopElement = 0;
                                            var width = fOpening.OpeningInfo.OffsetInfo.LeftOffset;

                                            var jOpeningForCut =
                                                frameOpenings.Find(
                                                    x => x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(
                                                             y => y.IsEqualOpenings(fOpening)));

                                            if (jOpeningForCut != null)
                                            {
                                                try
                                                {
                                                    //bottom 
                                                    var verticalBetweensBase =
                                                        new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    var jOpeningVerticalsInBetweens =
                                                        verticalBetweensBase.GetInBetweens(
                                                            jOpeningForCut.JoinedOpening, false);
                                                    // The in-between whose right item is this opening is
                                                    // the one on its left side, next to this cut's end.
                                                    var rightOpeningBetweenJJoinConfigTool =
                                                        jOpeningVerticalsInBetweens.Find(
                                                            x => x.InBetween.Right.Item == fOpening.OpeningInfo.OpeningUID);
                                                    if (rightOpeningBetweenJJoinConfigTool != null)
                                                    {
                                                        TwoElementsConnectionType twoElementsConnectionType;
                                                        if (!rightOpeningBetweenJJoinConfigTool.Config.Trimmer.GetPassThroughDistanceBottom(
                                                                _frameHost.Fv, rightOpeningBetweenJJoinConfigTool,
                                                                _frameHost.Document, _frame.CommonWallFrameInfo.ToolsSettings,
                                                                _coreLayerWidth, out var nElementsSideWidth,
                                                                out var nElementPieceToElementWidth,
                                                                out var wholeElementsWidth,
                                                                out twoElementsConnectionType, false, true))
                                                        {
                                                            topElementsWidth = wholeElementsWidth;
                                                            distanceFromTopLeftCornerOfTopElement = nElementPieceToElementWidth + nElementsSideWidth;
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                var width2 = rightOpeningBetweenJJoinConfigTool.Config.BottomTrimmer.DoublePositionJoin.GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());
                                                                if(width2 != null)
                                                                {
                                                                    distanceFromTopLeftCornerOfTopElement = (double) width2 / 2;
                                                                    topElementsWidth = (double) width2;
                                                                }
                                                            }
                                                            catch {}
                                                        }

                                                        if (!rightOpeningBetweenJJoinConfigTool.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {
                                                            width = 0;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    // ignored
                                                }
                                            }
                                            else
                                            {
                                                // Without a join, the width of the innermost
                                                // elements on the opening's left side is used, and
                                                // the end shifts by half of it.
                                                topElementsWidth = fOpening.GetMostInsideElementsWidthAtBottom(doc, Frame.FrameSide.Left, _frame);
                                                distanceFromTopLeftCornerOfTopElement = topElementsWidth / 2;
                                            }

                                            // The shift direction is the cut's direction or its
                                            // reverse, whichever side the vector from the opening
                                            // toward the cut start points to.
                                            var cutV = fOpening.OpeningInfo.LocationPoint.GetXYZ()
                                                .GetVector(tUncutStart);
                                            if (cutV.IsVectorPointingToSide(uUncutVector))
                                            {
                                                cutV = uUncutVector;
                                            }
                                            else
                                            {
                                                cutV = uUncutVector.Negate();
                                            }

                                            var uncutProfileNode =
                                                profileNodes.Find(x => x.UID == cut.RightNodeUID);

                                            if (uncutProfileNode != null)
                                            {
                                                uncutProfileNode.DLR = 0;
                                                cut.SlopeP1 = BeamCreator.GetSlope(cut.ProfileCurve.GetVector(),
                                                    _frame.CommonWallFrameInfo.FrameV);
                                            }

                                            // When the width parameter sets the opening's size,
                                            // the end is measured from the opening's left edge,
                                            // its centre minus half its width.
                                            if (fOpening.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                tUncutEnd = fOpening.OpeningInfo.LocationPoint.GetXYZ() -
                                                              DatumPlane.LeftToRight * fOpening.OpeningInfo.Width / 2;
                                            }

                                            var newEnd = tUncutEnd + cutV * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(width + distanceFromTopLeftCornerOfTopElement, DatumPlane.LeftToRight, cutV);
                                            // Starts from tUncutStart, which already holds a start
                                            // moved by the start step, so a cut with openings at
                                            // both ends gets both changes.
                                            var newLine = tUncutStart.NewLineBound(newEnd);
                                            cut.ProfileCurve.SetCurve(newLine);
                                            cut.EndIsCuttedByOpening = true;
                                            cut.EndIsCuttedByFlange = topElementsWidth;

                                            // When the opening's bottom side is not valid, a
                                            // bottom uncut segment's end follows the new cut end
                                            // and its length is recomputed.
                                            if (!fOpening.OpeningInfo.IsOpeningBottomSideValid() && uncut is BottomProfileSegment)
                                            {
                                                uncut.ProfileCurve.SetCurve(uncut.ProfileCurve.GetStartPoint().NewLineBound(newEnd));
                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }

                                            cut.RightLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, newEnd,
                                                EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }

                                        #endregion
                                        // Length is recomputed once per cut, after both ends may
                                        // have moved.
                                        cut.Length = cut.ProfileCurve.GetLength();
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Gives the uncut segment its side from its cuts; the node type Y plays no part here.
        /// </summary>
        public static void SetUncutSegmentSide<T, Y>(T uncut, List<T> segmentCuts)
            where T : ProfileSegment where Y : ProfileNode
        {
            // When the cuts span both sides, the side holding a segment numbered 0 wins, and left
            // is checked first and used when neither has one. When all cuts share a side, that
            // side is used.
            if (segmentCuts.Select(x => x.Side).Distinct().Count() > 1)
            {
                var leftHasZero = segmentCuts.Find(x => x.Side == FrameSide.Left && x.Number == 0) != null;
                var rightHasZero = segmentCuts.Find(x => x.Side == FrameSide.Right && x.Number == 0) != null;
                if (leftHasZero)
                {
                    uncut.Side = FrameSide.Left;
                }
                else if (rightHasZero)
                {
                    uncut.Side = FrameSide.Right;
                }
                else
                {
                    uncut.Side = FrameSide.Left;
                }
            }
            else
            {
                uncut.Side = segmentCuts.Last().Side;
            }
        }

        /// <summary>
        /// Left node first, then right; each call is independent, so one failing does not block the
        /// other.
        /// </summary>
        public static void SetUncutProfileNodes<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            SetUncutLeftProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
            SetUncutRightProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
        }

        public static void SetUncutRightProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    // The last cut is the rightmost, given the left-to-right order built in
                    // FillUncutInfo.
                    uncut.RightNodeUID = segmentCuts.Last().RightNodeUID;
                }
                else
                {
                    // With no cuts, the profile's last node is used; an empty node list throws,
                    // which is swallowed and leaves the UID unchanged.
                    uncut.RightNodeUID = profileNodes.Last().UID;
                }
            }
            catch
            {
                // ignored
            }
        }

        public static void SetUncutLeftProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    uncut.LeftNodeUID = segmentCuts.First().LeftNodeUID;
                }
                else
                {
                    // With no cuts, the profile's first node is used; an empty node list leaves
                    // the UID unchanged for the same reason.
                    uncut.LeftNodeUID = profileNodes.First().UID;
                }
            }
            catch
            {
                // ignored
            }
        }


        
        
        #endregion

        /// <summary>
        /// Copies the sloped-face join angle and normal onto each segment whose curve the lookup
        /// finds; a setting missing on the match is not copied, and any exception ends the loop
        /// silently.
        /// </summary>
        protected void SetSegmentSlopedFaceInfo<T>(List<T> profileCurves) where T : ProfileSegment
        {
            try
            {
                double angle;
                SerializableXYZ slopedFaceNormal;

                foreach (T segment in profileCurves)
                {
                    // Without the lookup the loop passes over every segment and sets nothing.
                    if (_profileCurvesWithJoinedSlopedFaceInfo != null)
                    {
                        var profileCurveWithSlopedFaceInfo =
                            _profileCurvesWithJoinedSlopedFaceInfo.FindByCurve(segment.ProfileCurve.GetCurve());

                        // The angle and the normal are copied separately, so a segment can receive
                        // one without the other.
                        if (profileCurveWithSlopedFaceInfo != null &&
                            profileCurveWithSlopedFaceInfo.GetSetting("ThisProfileCurveJoinsToSlopedFaceAtAngle",
                                out angle))
                        {
                            segment.SetSetting("ThisProfileCurveJoinsToSlopedFaceAtAngle", angle);
                        }

                        if (profileCurveWithSlopedFaceInfo != null &&
                            profileCurveWithSlopedFaceInfo.GetSetting<SerializableXYZ>(
                                "ThisProfileCurveJoinsToSlopedFaceWithNormal", out slopedFaceNormal))
                        {
                            segment.SetSetting<SerializableXYZ>("ThisProfileCurveJoinsToSlopedFaceWithNormal",
                                slopedFaceNormal);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

    }
}
