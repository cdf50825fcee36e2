/*
 * Frames the sills, headers, top support headers, diagonal-brace headers and top trimmers of a
 * joined opening, that is, several openings framed together. The calculation model builds pools of
 * shared segments from the current document. When the opening already stores a pool, that pool is
 * resized to the new count and each entry is refreshed in place, so existing entries and their
 * beams are reused and the beams of surplus entries are deleted. Each sill or header is then
 * framed by a custom framer if it can reach the wall profile, and deleted if it cannot. Loops stop
 * and return true when the user cancels the progress bar; exceptions are swallowed and false is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Ac.ProgressBar;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// When set, a header between two inner openings gets top trimmers on one side only; off,
        /// every header of a joined opening gets them on both sides.
        /// </summary>
        public static bool PlaceTopTrimmersOnlyOnMostLeftAndRightOpening = false;

        /// <summary>
        /// Builds the sill pool for the joined opening and, when the opening already has one,
        /// reconciles that stored pool with the new one rather than replacing it.
        /// </summary>
        private SharedSills GetNewOrUpdatedSharedSills(JoinedFrameOpening jOpening)
        {
            // Recomputed on every call, so sills follow the current geometry of the openings.
            SharedSegmentDatabase sillPool =
                 _calculationModel.CalculateSillPool(_doc);
            SharedSills neededSills =
                new SharedSills();
            foreach (SharedOpeningSegmentWithInBetweens item in
               sillPool.SharedSegments)
            {
                // A sill shared by several openings takes the settings of the biggest of them.
                var frameOpening = jOpening.FindBiggestOpening(item.SharedSegment.SharedBetween);
                var setting = frameOpening.OpeningSettings;
                neededSills.AddSharedSegment(item, setting, _doc,
                    _frameVectors, _coreLayerWidth);
            }

            // With no stored pool, or an empty one, the freshly built pool is returned as is.
            if (jOpening.SillPool!=null && jOpening.SillPool.SharedSegments.Any())
            {
                if (jOpening.SillPool.SharedSegments.Count !=
                    neededSills.SharedSegments.Count)
                {
                    // Shrink case: with 4 stored and 2 needed, startIndex is 2 and count is 2, so
                    // entries 2 and 3 lose their beams and are removed.
                    if (jOpening.SillPool.SharedSegments.Count >
                        neededSills.SharedSegments.Count)
                    {
                        int startIndex = neededSills.SharedSegments.Count;
                        int count = jOpening.SillPool.SharedSegments.Count - neededSills.SharedSegments.Count;
                        for (int index = startIndex; index < jOpening.SillPool.SharedSegments.Count; index++)
                        {
                            // The beams are deleted before the entries are removed; afterwards
                            // nothing references them and they would stay in the model.
                            jOpening.SillPool.SharedSegments[index].Sill.GetAllBeams(_doc).DeleteElements(
                                _doc);
                        }
                        jOpening.SillPool.SharedSegments.RemoveRange(
                            startIndex,count);
                    }
                    else
                    {
                        // Grow case: with 1 stored and 3 needed, entries 1 and 2 of the new pool
                        // are appended, so the new entries bring their own sills.
                        var startIndex = jOpening.SillPool.SharedSegments.Count;
                        var count = neededSills.SharedSegments.Count - jOpening.SillPool.SharedSegments.Count;

                        jOpening.SillPool.SharedSegments
                            .AddRange(neededSills.SharedSegments.GetRange(
                            startIndex,count));
                    }
                }

                // After the resize both lists have the same count, so indexing the new pool by the
                // stored count stays in range.
                for (int index = 0; index <
                    jOpening.SillPool.SharedSegments.Count; index++)
                {
                    jOpening.SillPool.SharedSegments[index].SharedSegment = neededSills.SharedSegments[index].SharedSegment;
                    // Moves the existing sill's bottom segment onto the new shared segment's line
                    // so its beams follow the opening.
                    jOpening.SillPool.SharedSegments[index].Sill.BottomSegment.ProfileCurve.SetCurve(
                        jOpening.SillPool.SharedSegments[index].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());

                    jOpening.SillPool.SharedSegments[index].Doc = neededSills.SharedSegments[index].Doc;
                    jOpening.SillPool.SharedSegments[index].Fv = neededSills.SharedSegments[index].Fv;
                    jOpening.SillPool.SharedSegments[index].SetSillSettings(
                        neededSills.SharedSegments[index].SillSettings);
                }
                // Returns the stored pool object, keeping the sills and beams already attached to
                // it.
                neededSills = jOpening.SillPool;
            }

            return neededSills;
        }
     
        /// <summary>
        /// Frames one shared sill with its custom connection, or deletes the sill when it cannot
        /// reach the wall profile below. Exceptions are swallowed.
        /// </summary>
        public void CreateUpdateOpeningSill(SharedSegmentAndSill openingSill, string openingUid)
        {
            try
            {
                double topLayerOffset = 0;
                var sill = openingSill.Sill.BottomSegment;
                if (sill?.ProfileCurve != null)
                {
                    // Sills are checked and framed downward, away from the opening.
                    var vectorToBottom = _frameVectors.BottomToTop.Negate();
                    var valid = IsJoinedSillBottomValid(openingSill, _intersectManager, vectorToBottom);
                    if (valid)
                    {
                        // Lengthening is stored per side and doubled here; a LeftLengthened of
                        // -0.25 gives 0.5.
                        double leftLengthen = Math.Abs(openingSill.SharedSegment.LeftLengthened * 2);
                        double rightLengthen = Math.Abs(openingSill.SharedSegment.RightLengthened * 2);
                        XYZ start = sill.ProfileCurve.GetStartPoint();
                        XYZ end = sill.ProfileCurve.GetEndPoint();

                        var leftData = new HorOpeningElementConnectionData { Lengthen = leftLengthen, Connection = openingSill.SharedSegment.LeftConnection };
                        var rightData = new HorOpeningElementConnectionData { Lengthen = rightLengthen, Connection = openingSill.SharedSegment.RightConnection };

                        // Resizes the segment's beam list to the connection's total beam count
                        // before framing, so existing beams are reused and extras added or
                        // removed.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(sill,
                            openingSill.SillSettings.CustomConnection.Definition.GetTotalBeamCount(),
                            _wallFramingManager.FrameHost.Document);
                        var framer = new CustomSillFramer(_wallFramingManager);

                        framer.CreateUpdateCustomSill(
                                       openingSill.SillSettings.CustomConnection, start, vectorToBottom, end,
                                       sill,
                                       _frameVectors.BottomToTop,
                                       leftData,
                                       rightData,
                                       openingUid, true);
                    }
                    else
                    {
                        // An invalid sill is deleted as a whole rather than left unframed.
                        openingSill.Sill.Delete(_doc);
                    }


                }
            }
            catch { }
        }

        /// <summary>
        /// Checks downward from the sill's start, end and midpoint. A missing sill or curve counts
        /// as valid, so callers do not delete anything for it.
        /// </summary>
        public static bool IsJoinedSillBottomValid(
             SharedSegmentAndSill openingSill, ProfileIntersectionProvider intersectManager,
            XYZ vectorToBottom)
        {
            var sill = openingSill?.Sill?.BottomSegment;
            if (sill?.ProfileCurve != null)
            {
                XYZ start = sill.ProfileCurve.GetStartPoint();
                XYZ end = sill.ProfileCurve.GetEndPoint();
                bool valid = FrameOpeningUtils.CanPointsConnectToProfileByDirection(
                    intersectManager, start.GetMiddlePoint(end),
                    start, end, vectorToBottom);
                return valid;
            }
            return true;
        }
     
     
        /// <summary>
        /// Gives every shared header a left and a right top trimmer manager, stored in pairs so the
        /// header at position i uses managers 2i and 2i+1. Returns true only when the user cancels.
        /// </summary>
        public bool CreateUpdateTopTrimmers(JoinedFrameOpening jOpening, bool doNotPlaceShorterTopTrimmerInSegmentsJoin)
        {
            try
            {
                if (jOpening.TopTrimmerManagers == null) jOpening.TopTrimmerManagers = new List<TopTrimmerStudManagerWithCustomBlock>();
                else
                {
                    // Only surplus managers are trimmed here; with 3 headers and 8 stored
                    // managers, entries 6 and 7 lose their beams and are removed. Missing ones are
                    // added in the loop.
                    int minimCount = jOpening.HeaderPool.SharedSegments.Count * 2;
                    if (jOpening.TopTrimmerManagers.Count > minimCount)
                    {
                        //delete the extra
                        var startIndex = minimCount;
                        var count = jOpening.TopTrimmerManagers.Count - startIndex;
                        for (int index = startIndex; index < jOpening.TopTrimmerManagers.Count; index++)
                        {
                            jOpening.TopTrimmerManagers[index].GetAllBeams(_doc).DeleteElements(_doc);
                        }
                        jOpening.TopTrimmerManagers.RemoveRange(startIndex, count);
                    }
                }

                var headerCount = 0;
                foreach (var item in jOpening.HeaderPool.SharedSegments)
                {
                    var currentHeader = item;
                    var headerLine = item.SharedSegment.GetOriginalLine(_frameVectors);
                    // The first opening sharing the header supplies the left trimmer settings and
                    // the last one the right.
                    var leftOpening = jOpening.FindFrameOpening(item.SharedSegment.SharedSegment.SharedBetween.First());
                    var rightOpening = jOpening.FindFrameOpening(item.SharedSegment.SharedSegment.SharedBetween.Last());

                    TopTrimmerStudManagerWithCustomBlock leftManager;
                    // headerCount is the index of the next manager; on the second header it is 2,
                    // so stored manager 2 is reused if present.
                    if (jOpening.TopTrimmerManagers.Count > headerCount)
                    {
                        leftManager = jOpening.TopTrimmerManagers[headerCount];
                        // The existing manager is updated in place, so the returned new manager is
                        // not needed here.
                        this.CreateTopTrimmerManager(headerLine, leftOpening.OpeningSettings,
                       true, leftManager);
                    }

                    else
                    {
                        leftManager = this.CreateTopTrimmerManager(headerLine, leftOpening.OpeningSettings,
                        true);
                        jOpening.TopTrimmerManagers.Add(leftManager);
                    }

                    headerCount++;
                    // Links the manager to the header it serves.
                    leftManager.AttachedToUid = item.Uid;

                    TopTrimmerStudManagerWithCustomBlock rightManager;
                    if (jOpening.TopTrimmerManagers.Count > headerCount)
                    {
                        rightManager = jOpening.TopTrimmerManagers[headerCount];
                        this.CreateTopTrimmerManager(headerLine, rightOpening.OpeningSettings,
                    false, rightManager);
                    }
                    else
                    {
                        rightManager = this.CreateTopTrimmerManager(headerLine, rightOpening.OpeningSettings,
                       false);
                        jOpening.TopTrimmerManagers.Add(rightManager);
                    }

                    headerCount++;
                    rightManager.AttachedToUid = item.Uid;

                    if (PlaceTopTrimmersOnlyOnMostLeftAndRightOpening)
                    {
                        // With openings A, B and C from left to right, the A–B header keeps only
                        // its left trimmer and the B–C header only its right one. A header
                        // touching both outer openings keeps both.
                        bool containsLeftMost =
                                   item.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostLeftOpening().OpeningInfo.OpeningUID);

                        bool containsRightMost =
                            item.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostRightOpening().OpeningInfo.OpeningUID);


                        if (!containsLeftMost)
                        {
                            leftManager.CustomTopTrimmerType.NullifyBeamCount(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                        }
                        else if (!containsRightMost)
                        {
                            rightManager.CustomTopTrimmerType.NullifyBeamCount(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right);
                        }
                    }

                    // Checked between updates so a cancel stops before the next trimmer is framed.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    var updaterLeft = new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager);

                    // The left trimmer is framed with the left custom type, facing left to right.
                    updaterLeft.Update(leftManager.GetLeftSegment(), leftManager.CustomTopTrimmerType.Left,
                        _frameVectors.LeftToRight, 0, jOpening.OpeningUid, currentHeader);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    var updaterRight = new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager);

                    // Each manager keeps its single stud in LeftStuds, so GetLeftSegment is used
                    // for the right side too, with the right custom type and the reversed
                    // direction.
                    updaterRight.Update(rightManager.GetLeftSegment(), rightManager.CustomTopTrimmerType.Right,
                        _frameVectors.LeftToRight.Negate(), 0, jOpening.OpeningUid, currentHeader);
                }


            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Builds a top trimmer block whose only stud is a temporary vertical segment at one end of
        /// the header. When an existing manager is given, that manager is rewired to the new stud
        /// and the new type, and keeps its framing beams manager.
        /// </summary>
        private TopTrimmerStudManagerWithCustomBlock CreateTopTrimmerManager(
            Line originalHeaderLine, DefaultOpeningFrameInfoBase topTrimmerSettings, bool left, TopTrimmerStudManagerWithCustomBlock existing = null)
        {
            var lineToUsse =
                GetTempTopTrimmerLine(originalHeaderLine, left);
            Frame.FrameSide side = ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left;
            Frame.FrameSide otherSide = ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right;
            if (!left)
            {
                side = ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right;
                otherSide = ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left;
            }

            // The stud's side is the opposite of the block side, so a left block holds a stud
            // marked Right.
            var trimmerStud = new VerticalFrameSegment(lineToUsse, 0, otherSide);

            var headerBlock = new TopTrimmerStudManagerWithCustomBlock(0, topTrimmerSettings.CustomTopTrimmerType);

            headerBlock.LeftStuds.Segments.Add(trimmerStud);
            headerBlock.LeftStuds.Side = side;
            if (existing != null)
            {
                existing.CustomTopTrimmerType = topTrimmerSettings.CustomTopTrimmerType;
                // Hands the existing beams manager to the new stud so the Revit beams already
                // placed are reused rather than recreated.
                trimmerStud.ProfileCurve.FramingBeamsMngr =
                    existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                existing.LeftStuds.Side = side;
                existing.LeftStuds.Segments.Clear();
                existing.LeftStuds.Segments.Add(trimmerStud);
            }
            // The new block is returned even when an existing one was updated; callers that pass
            // one ignore the result.
            return headerBlock;
        }

        /// <summary>
        /// Returns a short vertical line ending at the header's start (left) or end (right) and
        /// running 2 units down from it. A header from (0,0,10) to (4,0,10) with bottom-to-top +Z
        /// gives a left line from (0,0,8) to (0,0,10).
        /// </summary>
        private Line GetTempTopTrimmerLine(Line originalHeaderLine, bool left)
        {
            var point = CurveUtils.GetEndPoint(originalHeaderLine, 0);
            if (!left)
            {
                point = CurveUtils.GetEndPoint(originalHeaderLine, 1);
            }

            return LineUtils.NewLineBound(point + _frameVectors.BottomToTop.Negate() * 2, point);

        }


        /// <summary>
        /// Chooses which join configuration's bottom trimmer settings apply to a shared sill. A
        /// named window-to-window config wins, otherwise the first named config that is not a
        /// pass-through block, otherwise null. Exceptions also give null.
        /// </summary>
        private static JoinedBottomTrimmer
            PickBottomTrimmerSettingsForSillIfToPlaceBottomCripples(
            IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
        {
            try
            {
                // Configs with a blank name are skipped in both passes.
                var mostValidSubstart =
                     allConfigsInJoin.Where(
                         x => !string.IsNullOrWhiteSpace(x.ConfigurationName))
                         .FirstOrDefault(x =>
                         x.JoinType == OpeningOpeningJoinType.WindowToWindow);
                if (mostValidSubstart != null)
                {
                    return mostValidSubstart.BottomTrimmer;
                }
                var mostValid =
                    allConfigsInJoin.Where(
                        x => !string.IsNullOrWhiteSpace(x.ConfigurationName))
                        .FirstOrDefault(x =>
                        x.JoinType != OpeningOpeningJoinType.PassThroughBlock);
                if (mostValid != null)
                {
                    return mostValid.BottomTrimmer;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Frames one trimmer layer of a joined opening between its header and sill, with no extra
        /// opening offsets.
        /// </summary>
        public void UpdateSingleTrimmerLayer(
            VerticalFrameSegment segment,
            SingleTrimmerStudManager trimmerLayerManager,
            SharedSegmentAndHeader openingHeader,
            SharedSegmentAndSill openingSill, XYZ vector, string openingUid, double offset = 0, bool isMain = false, bool isRightMain = false)
          
        {

            var updater = new TrimmerUpdater(_wallFramingManager, _frameHost, Frame,
                _frameHostLevel, _intersectManager);

            // Gives the updater slope data taken from the header and sill so trimmer lengths
            // follow sloped members.
            updater.SetSlopedData(SlopedHeaderSillData.GetSlopedData(
                openingHeader, openingSill, _frameHost.Fv));
            // isRightMain selects the right custom trimmer type; every other case uses the left
            // one.
            if (isRightMain)
            {
                updater.CreateUpdateTrimmerBySide(
               trimmerLayerManager.CustomTrimmerType.CustomTypeRight,
                   trimmerLayerManager, segment, openingHeader, openingSill, vector, offset, openingUid, new OpeningOffsets());
            }
            else
            {
                updater.CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeLeft,
                   trimmerLayerManager, segment, openingHeader, openingSill, vector, offset, openingUid, new OpeningOffsets());
            }
        }
      

    

        /// <summary>
        /// Builds or reconciles the header pool, frames each header, then stores the pool on the
        /// opening. Returns true only when the user cancels.
        /// </summary>
        private bool CreateUpdateOpeningHeader(JoinedFrameOpening jOpening,
        StudType headerStudType)
        {
            try
            {
                var needed =
             GetNewOrUpdatedSharedHeaders(jOpening, headerStudType);

                foreach (var item in needed.SharedSegments)
                {
                    // headerStudType only selects the pool; the headers are framed as header
                    // studs.
                    CreateUpdateOpeningHeader(jOpening.OpeningUid,
                        StudType.HeaderStud, item.Header, item);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
                // Reached only when the loop runs to completion. A cancel returns before this, so
                // a newly built pool is not stored, while a stored pool was already updated in
                // place.
                jOpening.HeaderPool = needed;
            }

            catch
            {

            }

            return false;
        }

        /// <summary>
        /// The top support headers of the joined opening, made as its headers are (one along each
        /// shared top segment, the stored pool resized to the needed one and each kept entry
        /// refreshed), framed with the top support block of the opening that owns the segment.
        /// </summary>
        private bool CreateUpdateOpeningTopSupportHeader(JoinedFrameOpening jOpening, StudType studType)
        {
            try
            {
                // The shared segments are built like ordinary headers, but each one gets the top
                // support type and connection of its configuration.
                var needed = new SharedHeaders();
                foreach (var item in _calculationModel.CalculateHeaderPool(_doc, studType).SharedSegments)
                {
                    var settings = jOpening.GetHeaderConfiguration(item, _frame, _frameHost);
                    var entry = needed.AddSharedSegment(item, settings, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
                    // Replaces the settings set by AddSharedSegment while keeping its
                    // IsSkylightLike and RotateBySlope values.
                    entry.SetHeaderSettings(new OpeningHeaderSettings
                    {
                        CustomConnection = settings.CustommTopSupportHeaderType,
                        HeaderType = settings.TopSupportHeaderType,
                        IsSkylightLike = entry.HeaderSettings.IsSkylightLike,
                        RotateBySlope = entry.HeaderSettings.RotateBySlope
                    });
                }

                if (jOpening.TopSupportPool != null && jOpening.TopSupportPool.SharedSegments.Any())
                {
                    // Resizes and refreshes the stored top support list in place; the result is
                    // not used because the stored pool is taken next.
                    CreateUpdateOpeningHeader(jOpening, jOpening.TopSupportPool.SharedSegments, needed);
                    needed = jOpening.TopSupportPool;
                }

                // Each entry is framed with the caller's stud type, unlike ordinary headers.
                foreach (var item in needed.SharedSegments)
                {
                    CreateUpdateOpeningHeader(jOpening.OpeningUid, studType, item.Header, item);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
                jOpening.TopSupportPool = needed;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Frames again only those headers whose custom connection contains a diagonal brace group,
        /// and only when the calculation model reports a valid top.
        /// </summary>
        private bool CreateUpdateOpeningHeaderDiagonalBraces(JoinedFrameOpening jOpening)
        {
            try
            {
                if (_calculationModel.IsTopValid())
                {
                    foreach (var item in jOpening.HeaderPool.SharedSegments)
                    {
                        // Headers without a brace group are left as they are.
                        if (item.HeaderSettings.CustomConnection.Definition.Items.Any(x => x.JoinItemDefinition.IsDiagonalBraceGroup))
                        {
                            CreateUpdateOpeningHeader(jOpening.OpeningUid,
                                StudType.HeaderStud, item.Header, item);

                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return true;
                            }
                        }

                    }
                }



            }

            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Builds the header pool from the current document with each segment's header
        /// configuration and, when the opening already stores a pool, reconciles that pool and
        /// returns it.
        /// </summary>
        private SharedHeaders GetNewOrUpdatedSharedHeaders(
            JoinedFrameOpening jOpening, StudType headerStudType)
        {
            var originalHeaderPool = _calculationModel.CalculateHeaderPool(_doc, headerStudType);
            var neededHeaders = new SharedHeaders();
            foreach (var item in originalHeaderPool.SharedSegments)
            {
                var headerSetting = jOpening.GetHeaderConfiguration(item, _frame, _frameHost);

                neededHeaders.AddSharedSegment(item, headerSetting, _doc,
                    _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
            }

            if (jOpening.HeaderPool != null && jOpening.HeaderPool.SharedSegments.Any())
            {

                // The stored list is resized and refreshed in place; whatever is returned is then
                // replaced by the stored pool.
                neededHeaders = this.CreateUpdateOpeningHeader(jOpening, jOpening.HeaderPool.SharedSegments, neededHeaders);
                neededHeaders = jOpening.HeaderPool;
            }

            return neededHeaders;
        }


        /// <summary>
        /// Resizes a stored header list to the needed count and copies each needed entry's segment,
        /// document, vectors, layer width and settings into it. Surplus entries lose their beams,
        /// and missing ones are appended from the needed pool.
        /// </summary>
        private SharedHeaders CreateUpdateOpeningHeader(JoinedFrameOpening jOpening,
           List<SharedSegmentAndHeader> sharedSegments, SharedHeaders needed)
        {
            if (sharedSegments.Any())
            {
                // With 2 stored and 5 needed, needed entries 2 to 4 are appended; with 5 stored
                // and 2 needed, entries 2 to 4 lose their beams and are removed.
                if (sharedSegments.Count() !=
                    needed.SharedSegments.Count)
                {
                    if (sharedSegments.Count >
                        needed.SharedSegments.Count)
                    {
                        int startIndex = needed.SharedSegments.Count;
                        int count = sharedSegments.Count - needed.SharedSegments.Count;
                        for (int index = startIndex; index < sharedSegments.Count; index++)
                        {
                            sharedSegments[index].Header.GetAllBeams(_doc).DeleteElements(
                                _doc);
                        }
                        sharedSegments.RemoveRange(
                            startIndex,count);
                    }
                    else
                    {
                        var startIndex = sharedSegments.Count;
                        var count = needed.SharedSegments.Count - sharedSegments.Count;

                        sharedSegments
                            .AddRange(needed.SharedSegments.GetRange(
                            startIndex,count));
                    }
                }

                for (int index = 0; index <
                    sharedSegments.Count; index++)
                {
                    // Each existing header keeps its beams, while its top segment is moved onto
                    // the new shared segment's line.
                    sharedSegments[index].SharedSegment = needed.SharedSegments[index].SharedSegment;
                    sharedSegments[index].Header.TopSegment.ProfileCurve.SetCurve(
                        sharedSegments[index].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());

                    sharedSegments[index].Doc = needed.SharedSegments[index].Doc;
                    sharedSegments[index].Fv = needed.SharedSegments[index].Fv;
                    sharedSegments[index].CurrentLayerWidth = needed.SharedSegments[index].CurrentLayerWidth;
                    sharedSegments[index].SetHeaderSettings(needed.SharedSegments[index].HeaderSettings);
                }

                // For a non-empty list the opening's header pool is returned, whichever list was
                // passed in.
                needed = jOpening.HeaderPool;
            }

            return needed;
        }

        /// <summary>
        /// Frames one header with its custom connection, or deletes it when it cannot reach the
        /// wall profile above. Exceptions are swallowed.
        /// </summary>
        public void CreateUpdateOpeningHeader(string openingUid,
             StudType headerStudType, OpeningHeader header, SharedSegmentAndHeaderSimple customHeader)
        {

            try
            {
                var head = (FrameOpeningSegment)header.TopSegment;
                XYZ start = head.ProfileCurve.GetStartPoint();
                XYZ end = head.ProfileCurve.GetEndPoint();

                var vectorToTop = _frameVectors.BottomToTop;
                Line curve = head.ProfileCurve.GetCurve() as Line;
                if (curve != null)
                {
                    // For a line header the framing up vector is perpendicular to the header
                    // within the wall plane. For a horizontal header this cross product is plus or
                    // minus bottom-to-top, and the flip below keeps it pointing up, so sloped
                    // headers are framed square to their slope.
                    vectorToTop = curve.Direction.CrossProduct(_frameVectors.Normal);
                    if (!VectorUtils.IsVectorPointingToSide(vectorToTop, _frameVectors.BottomToTop))
                    {
                        vectorToTop = vectorToTop.Negate();
                    }
                }

                // The reach check always looks straight up, whatever the header's slope.
                var valid = FrameOpeningUtils.CanPointsConnectToProfileByDirection(
                    _intersectManager, start.GetMiddlePoint(end),
                    start, end, _frameVectors.BottomToTop);
                if (valid)
                {
                    var customFramer = new CustomHeaderFramer(_wallFramingManager, headerStudType);

                    // Resizes the segment's beam list to the connection's beam count before
                    // framing, as for sills.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(head,
                        customFramer.GetCustomHeader(customHeader).Definition.GetTotalBeamCount(),
                            _wallFramingManager.FrameHost.Document);
                    // Headers pass only their side connections, with no lengthening and an
                    // unchanged distance. Top cripple data is requested through a callback when
                    // the framer needs it.
                    customFramer.CreateUpdateCustomHeader(
                        customFramer.GetCustomHeader(customHeader), start, vectorToTop, end,
                    head, vectorToTop,
                        new HorOpeningElementConnectionData
                        { Connection = customHeader.SharedSegment.LeftConnection },
                        new HorOpeningElementConnectionData { Connection = customHeader.SharedSegment.RightConnection },
                        openingUid, true,
                        distance =>
                        distance,
                            () => GetTopCrippleData(_jOpening, customHeader));

                    if (head?.ProfileCurve != null)
                    {
                        // Each header beam is registered with the shared overlay manager under the
                        // opening's id.
                        head.GetAllBeams(_doc).ForEach(x =>
                            OpeningUpdater.OverlayManagerSingelton.AddSillHeader(x, headerStudType, openingUid));
                    }

                }
                else
                {
                    // An invalid header is deleted instead of being framed.
                    header.Delete(_doc);
                }
            }
            catch { }
        }

    }
}
