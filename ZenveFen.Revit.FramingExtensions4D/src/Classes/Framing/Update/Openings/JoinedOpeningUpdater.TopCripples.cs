/*
 * Builds the top cripple stud managers that sit above the headers of a joined opening.
 * GetTopCrippleCreationData groups the header pool's shared segments into creation records. A
 * header whose join settings do not place cripples by virtual header gets one record of its own,
 * and the remaining headers are merged into one record per joined group.
 * PrepareForTopCripleCreation turns one record into a zone: it trims the header line by the
 * trimmer and king widths at each end and extends it again by a pass-through or custom-trimmer
 * allowance. It then creates or refreshes the manager at the given index and derives placement
 * data for the zone length.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// counter is the manager's index in jOpening.TopCrippleManagers. An entry already at that
        /// index is refreshed in place; otherwise a new manager is appended. The list position
        /// therefore matches counter only when counter equals the current count.
        /// </summary>
        private void PrepareForTopCripleCreation(JoinedFrameOpening jOpening, TopCripleCreationData topCrippleData, int counter, out double length, out FamilySymbol topCrippleSymbol,
            out CrippleStudManager topCrippleManager, out CripplePlacementData placementData)
        {
            var originalTopCrippleManagers = topCrippleData.TopTrimmerManagers;
            // The first top trimmer manager gives the left-end width and the last one gives the
            // right-end width. For a group of several headers, GetTopCrippleCreationData stores
            // exactly these two managers, in that order.
            var leftDistance = originalTopCrippleManagers.FirstOrDefault().GetWidth(Frame, _doc, FrameSide.Left);
            var rightDistance = originalTopCrippleManagers.LastOrDefault().GetWidth(Frame, _doc, FrameSide.Right);

            // When headers are not connected to the internal kings, each end also stops short by
            // the distance to the last king's centre, where that side's king manager exists.
            if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings, GLOBAL_SETTINGS.StandartHeaderStudType))
            {
                var lk = topCrippleData.LeftSide?.LeftKingManager;

                if (lk != null)
                {
                    leftDistance += lk.GetDistanceToLastKingCenter(FrameSide.Left);
                }

                var rk = topCrippleData.RightSide?.RightKingManager;

                if (rk != null)
                {
                    rightDistance += rk.GetDistanceToLastKingCenter(FrameSide.Right);
                }
            }

            // The header line may run either way, so it is flipped to point left to right. Widths
            // measured along the frame's left-to-right vector can then be converted to distances
            // along the line and passed negated to pull its ends in.
            var direction = topCrippleData.FinalLine.Direction;
            if (!direction.IsVectorPointingToSide(_frameVectors.LeftToRight))
                direction = direction.Negate();

            var line = topCrippleData.FinalLine.LengthenLine(-PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftDistance, _frameVectors.LeftToRight, direction), -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightDistance, _frameVectors.LeftToRight, direction));
            // length is the trimmed line converted back into the frame's left-to-right measure,
            // which is the measure GetCripplePlacementData receives.
            length = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(line.ApproximateLength, line.Direction, _frameVectors.LeftToRight);

            // These are allowances that let the zone reach back over the adjacent trimmer or king.
            // Each stays zero when no rule below applies or when building the custom trimmer
            // manager throws.
            double distanceToMoveLeft = 0d;
            double distanceToMoveRight = 0d;

            // A custom top trimmer type with left items wins, and its first item's dimension is
            // used. Otherwise the main trimmer studs are checked before the plain trimmer manager.
            if (originalTopCrippleManagers.First().CustomTopTrimmerType.HasCount(FrameSide.Left))
            {
                try
                {
                    var ctw = new CustomTopBottomTrimmerStudManager(originalTopCrippleManagers.First(), originalTopCrippleManagers.First().CustomTopTrimmerType, _doc, _frame.GetCurrentLayerWidth(),
                        _frame.CommonWallFrameInfo.FrameV);
                    distanceToMoveLeft = ctw.GetFirstItemDimension(FrameSide.Left);
                }
                catch
                {
                    // ignored
                }
            }
            else if (topCrippleData.LeftSide != null)
            {
                if (topCrippleData.LeftSide.LeftMainTrimmerStudsManager != null)
                {
                    var notPassThrough = topCrippleData.LeftSide.LeftMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc, out var left, out double middle, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                    // If the main trimmer stops below the top, the first king stud's dimension is
                    // used when kings exist. If it passes through, the middle pass-through
                    // distance is used.
                    if (notPassThrough)
                    {
                        if (topCrippleData.LeftSide.LeftKingManager != null)
                        {
                            if (topCrippleData.LeftSide.LeftKingManager.HasCount())
                            {
                                distanceToMoveLeft = topCrippleData.LeftSide.LeftKingManager.GetFirstItemDimension(FrameSide.Left);
                            }
                        }
                    }
                    else
                    {
                        distanceToMoveLeft = middle;
                    }
                }
                else if (topCrippleData.LeftSide.LeftTrimmerManager != null)
                {
                    var notPassThrough = topCrippleData.LeftSide.LeftTrimmerManager.GetPassThroughDistanceTop(_doc, out var left, out double middle, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                    if (!notPassThrough)
                    {
                        distanceToMoveLeft = middle;
                    }
                }
            }

            // The right end mirrors the left, using the last trimmer manager's custom type and, in
            // the main-trimmer case, the second distance returned by the pass-through query.
            if (originalTopCrippleManagers.Last().CustomTopTrimmerType.HasCount(FrameSide.Right))
            {
                try
                {
                    var ctw = new CustomTopBottomTrimmerStudManager(originalTopCrippleManagers.Last(), originalTopCrippleManagers.Last().CustomTopTrimmerType, _doc, _frame.GetCurrentLayerWidth(), _frame.CommonWallFrameInfo.FrameV);
                    distanceToMoveRight = ctw.GetFirstItemDimension(FrameSide.Right);
                }
                catch
                {
                    // ignored
                }
            }
            else if (topCrippleData.RightSide != null)
            {
                if (topCrippleData.RightSide.RightMainTrimmerStudsManager != null)
                {
                    double left = 0d;
                    var notPassThrough = topCrippleData.RightSide.RightMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc, out left, out double right, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                    if (notPassThrough)
                    {
                        if (topCrippleData.RightSide.RightKingManager != null)
                        {
                            if (topCrippleData.RightSide.RightKingManager.HasCount())
                            {
                                distanceToMoveRight = topCrippleData.RightSide.RightKingManager.GetFirstItemDimension(FrameSide.Right);
                            }
                        }
                    }
                    else
                    {
                        distanceToMoveRight = right;
                    }
                }
                else if (topCrippleData.RightSide.RightTrimmerManager != null)
                {
                    double left = 0d;
                    double middle = 0d;
                    var notPassThrough = topCrippleData.RightSide.RightTrimmerManager.GetPassThroughDistanceTop(_doc, out left, out middle, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                    if (!notPassThrough)
                    {
                        distanceToMoveRight = middle;
                    }
                }
            }

            // The default stud symbol is replaced by the first symbol of the biggest opening's
            // custom top cripple connection when that chain is set. Any failure while resolving it
            // keeps the default.
            topCrippleSymbol = _verticalStudFS;

            try
            {
                if (topCrippleData.BiggestOpeningInThisVirtualJoin != null)
                {
                    topCrippleSymbol = topCrippleData.BiggestOpeningInThisVirtualJoin.OpeningSettings?.TopCrippleBlock?.CustomConnection?.Definition?.GetFirstSymbol(_doc, _coreLayerWidth) ?? _verticalStudFS;
                }
            }
            catch
            {
                // ignore
            }

            // A non-zero allowance d becomes d/2 - (B - d)/2, which equals d - B/2, with B the
            // symbol's GetB value. For example, d = 3 and B = 1.5 give 1.5 + 0.75 = 2.25. The same
            // amount extends both length and the line, keeping the two consistent.
            if (!distanceToMoveLeft.IsDoublesEqual(0))
            {
                distanceToMoveLeft = distanceToMoveLeft / 2d - (topCrippleSymbol.GetB() - distanceToMoveLeft) / 2d;
                length = length + distanceToMoveLeft;
            }

            if (!distanceToMoveRight.IsDoublesEqual(0))
            {
                distanceToMoveRight = distanceToMoveRight / 2d - (topCrippleSymbol.GetB() - distanceToMoveRight) / 2d;

                length = length + distanceToMoveRight;
            }

            line = line.LengthenLine(PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceToMoveLeft, _frameVectors.LeftToRight, direction),
                PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceToMoveRight, _frameVectors.LeftToRight, direction));

            // The stored manager receives the settings and a new left-side curve. The new manager
            // that CreateTopCrippleManager returns here is discarded.
            if (jOpening.TopCrippleManagers.Count > counter)
            {
                topCrippleManager = jOpening.TopCrippleManagers[counter];
                CreateTopCrippleManager(line, topCrippleData.CrippleSettings, topCrippleManager);
            }
            else
            {
                topCrippleManager = CreateTopCrippleManager(line, topCrippleData.CrippleSettings);
                jOpening.TopCrippleManagers.Add(topCrippleManager);
            }

            // Alignment changes only when automatic stud alignment is off. In that case the free
            // aligner snaps the cripples to the nearest left stud, or else offset-from-start
            // spacing is switched to centered.
            if (!Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
            {
                if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                {
                    var aligner = new OpeningCripplesFreeAlligner(Frame, _doc);

                    aligner.Allign(topCrippleManager, null);
                }
                else
                {
                    if (topCrippleManager.SpacingType == CrippleSpacingType.OffsetFromStart)
                    {
                        topCrippleManager.SpacingType = CrippleSpacingType.Centered;
                    }
                }
            }

            // The special-case lengthening may replace this placement. If it throws, this first
            // result is kept.
            placementData = topCrippleManager.GetCripplePlacementData(length, _frame, _doc);

            try
            {
                placementData = new LengthenCrippleZoneSpecialCaseTopJoinedOpening(_wallFramingManager.Frame,
                    _wallFramingManager.FrameHost.Document).LengthenTopCrippleZone(topCrippleData, placementData, jOpening,
                    _wallFramingManager);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>The cripple settings of the first named join config between the openings under the header.</summary>
        private static JoinedCrippleSettings PickCrippleSettings(SharedSegmentAndHeaderSimple header)
        {
            return PickCrippleSettings(new[] { header });
        }

        /// <summary>The cripple settings of the first named join config between the openings under the headers; null when none.</summary>
        private static JoinedCrippleSettings PickCrippleSettings(IEnumerable<SharedSegmentAndHeaderSimple> headers)
        {
            // Headers are searched in the given order. Null headers, missing in-between lists and
            // null configs are skipped, and configs with a blank name are passed over.
            return headers.Where(x => x?.SharedSegment?.InBetweens != null)
                .SelectMany(x => x.SharedSegment.InBetweens)
                .Select(x => x?.Config)
                .FirstOrDefault(x => x != null && !string.IsNullOrWhiteSpace(x.ConfigurationName))?.CrippleSettings;
        }

        /// <summary>The creation record of the top cripples over the header; null when none holds it.</summary>
        private TopCripleCreationData GetTopCrippleData(JoinedFrameOpening jOpening, SharedSegmentAndHeaderSimple header)
        {
            // The record list is rebuilt from scratch on every call. A record from a joined group
            // lists several header Uids, so any of those headers finds it.
            return GetTopCrippleCreationData(jOpening).FirstOrDefault(x => x.ContainedHeaderUids.Contains(header?.Uid));
        }

        /// <summary>
        /// A header whose own record building throws is left out of the result. Each header that
        /// places cripples by virtual header lands in the record of every joined entry containing
        /// all its openings.
        /// </summary>
        public List<TopCripleCreationData> GetTopCrippleCreationData(JoinedFrameOpening jOpening)
        {
            var result = new List<TopCripleCreationData>();
            var headersLeftover = new List<SharedSegmentAndHeader>();

            foreach (var sharedHeaderSegment in jOpening.HeaderPool.SharedSegments)
            {
                var placeByVirtualHeader = false;
                var pickCrippleSettings = PickCrippleSettings(sharedHeaderSegment);

                if (pickCrippleSettings != null)
                {
                    placeByVirtualHeader = pickCrippleSettings.TopCripplesPlacingByVirtualHeader;
                }

                if (!placeByVirtualHeader)
                {
                    try
                    {
                        // The left and right sides come from the first and last openings the
                        // segment is shared between, found by UID in OpeningsInJoin. The settings
                        // come from the biggest opening's top cripple manager, with the virtual
                        // flag forced off.
                        var tops = new TopCripleCreationData
                        {
                            Header = sharedHeaderSegment,
                            SharedSegment = sharedHeaderSegment.SharedSegment,
                            BiggestOpeningInThisVirtualJoin = jOpening.FindBiggestOpening(sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween),
                            TopTrimmerManagers = jOpening.TopTrimmerManagers?.FindAll(x => x.AttachedToUid == sharedHeaderSegment.Uid),
                            FinalLine = sharedHeaderSegment.SharedSegment.GetOriginalLine(_frameVectors),
                            ContainedHeaderUids = new List<string> { sharedHeaderSegment.Uid }
                        };

                        var leftIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.First());
                        var rightIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.Last());
                        tops.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftIndex, null, _doc, _frame);
                        tops.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightIndex, null, _doc, _frame);
                        var biggestOpening = jOpening.FindBiggestOpening(sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween);
                        tops.CrippleSettings = FrameOpening.GetCrippleData(biggestOpening.TopCrippleStudsManager);
                        tops.CrippleSettings.TopCripplesPlacingByVirtualHeader = false;

                        result.Add(tops);
                    }

                    catch
                    {
                        // ignore
                    }
                }
                else
                {
                    headersLeftover.Add(sharedHeaderSegment);
                }
            }

            if (headersLeftover.Any())
            {
                // Each leftover header contributes its profile line, tagged with the openings it
                // is shared between, so that joining lines also merges their opening sets.
                var lines = new List<SharedBetweenOpenings<Line>>();

                foreach (var
                    leftover in headersLeftover)
                {
                    lines.Add(new SharedBetweenOpenings<Line>(
                        leftover.SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(),
                        leftover.SharedSegment.SharedSegment.SharedBetween));
                }

                var tolerance = 0d;

                // The tolerance is zero. Afterwards, the loop treats each entry of lines as one
                // virtual header.
                _calculationModel.JoinNeigboursWithTolerance(lines, tolerance, _frameVectors.BottomToTop, true, GLOBAL_SETTINGS.StandartHeaderStudType, true, true);

                foreach (var virtualJoined in lines)
                {
                    var joined = new List<SharedSegmentAndHeader>();

                    // A header joins a group when every opening it spans is among the group's
                    // openings. For example, if headers over openings 1-2 and 2-3 end up in one
                    // entry shared by openings 1, 2 and 3, both headers share one record.
                    foreach (var
                        header in headersLeftover)
                    {
                        var joinedInThis = header.SharedSegment.SharedSegment.SharedBetween
                            .All(x => virtualJoined.SharedBetween.Contains(x));

                        if (joinedInThis) joined.Add(header);
                    }

                    var tops = new TopCripleCreationData
                    {
                        Header = joined[0],
                        SharedSegment = joined[0].SharedSegment,
                        BiggestOpeningInThisVirtualJoin = jOpening.FindBiggestOpening(virtualJoined.SharedBetween),
                        ContainedHeaderUids = joined.Select(x => x.Uid).ToList()
                    };

                    if (joined.Count == 1)
                    {
                        tops.TopTrimmerManagers = jOpening.TopTrimmerManagers.FindAll(x => x.AttachedToUid == joined[0].Uid);
                        tops.FinalLine = joined[0].SharedSegment.GetOriginalLine(_frameVectors);
                        var leftIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.First());
                        var rightIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.Last());
                        tops.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftIndex, null, _doc, _frame);
                        tops.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightIndex, null, _doc, _frame);
                    }
                    else
                    {
                        // Only the first header's first trimmer and the last header's last trimmer
                        // are kept, giving the outer widths. The final line joins the first and
                        // last header lines, and the sides come from the outermost openings.
                        tops.TopTrimmerManagers = new List<TopTrimmerStudManagerWithCustomBlock>();
                        tops.TopTrimmerManagers.Add(jOpening.TopTrimmerManagers.First(x => x.AttachedToUid == joined[0].Uid));
                        tops.TopTrimmerManagers.Add(jOpening.TopTrimmerManagers.Last(x => x.AttachedToUid == joined.Last().Uid));
                        tops.FinalLine = joined.First().SharedSegment.GetOriginalLine(_frameVectors).JoinLines(joined.Last().SharedSegment.GetOriginalLine(_frameVectors), _frameVectors.Normal);
                        var leftIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined.First().SharedSegment.SharedSegment.SharedBetween.First());
                        var rightIndex = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined.Last().SharedSegment.SharedSegment.SharedBetween.Last());
                        tops.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftIndex, null, _doc, _frame);
                        tops.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightIndex, null, _doc, _frame);
                    }

                    // Every grouped header reached this path through a named config, so the first
                    // such config in the group supplies the settings.
                    tops.CrippleSettings = PickCrippleSettings(joined);

                    result.Add(tops);
                }
            }

            return result;
        }

        /// <summary>
        /// Anchors a new manager at the header line's start point, using a short vertical line from
        /// two units below that point up to it. That line becomes the left-side curve and the
        /// single left stud segment, marking the lowest level for the vertical studs. When existing
        /// is given, it also gets the settings and curve but no segment. The new manager is
        /// returned either way.
        /// </summary>
        private CrippleStudManager CreateTopCrippleManager(Line originalHeaderLine, JoinedCrippleSettings crippleSettings, CrippleStudManager existing = null)
        {
            var origin = originalHeaderLine.GetEndPoint(0);
            var lineToDefineMinimalZOfVerticalStuds = LineUtils.NewLineBound(origin + _frameVectors.BottomToTop.Negate() * 2, origin);

            var lowestLevelSegment = new VerticalFrameSegment(lineToDefineMinimalZOfVerticalStuds, 0, FrameSide.Left);
            var manager = new CrippleStudManager(0)
            {
                OpeningLeftSideCurve = new ProfileCurve(lineToDefineMinimalZOfVerticalStuds),
            };

            manager.LeftStuds.Segments.Add(lowestLevelSegment);

            FrameOpeningSettingsApplier.ApplyDefaultToTopCrippleManager(manager, crippleSettings);

            if (existing != null)
            {
                FrameOpeningSettingsApplier.ApplyDefaultToTopCrippleManager(existing, crippleSettings);
                existing.OpeningLeftSideCurve = new ProfileCurve(lineToDefineMinimalZOfVerticalStuds);
            }

            return manager;
        }
    }
}
