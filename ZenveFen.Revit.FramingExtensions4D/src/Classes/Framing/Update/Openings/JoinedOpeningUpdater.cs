/*
 * Builds and updates the framing of a joined opening, several frame openings with in-between zones
 * between them, inside a Revit frame. CalculateIntermediateData has to run first: it fills the
 * shared _inBetweens list and the calculation model that the sill, header and trimmer steps read.
 * CreateUpdate sets the order. A horizontal pass builds sills, headers, top support headers and
 * braces and stores the sill and header pools on the opening. A vertical pass then lays trimmers
 * out against those pools. Each step polls the progress bar and returns true as soon as the user
 * stops the work, and several steps swallow exceptions and report false.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using System;
using System.Collections.Generic;
using System.Linq;
using TrimmerStartEndDataSetter =
    ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins.TrimmerStartEndDataSetter;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Core layer width, used in the center trimmer's side-to-middle distance and handed to the
        /// calculation model.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Rebuilt on every CalculateIntermediateData call and null before the first one, so
        /// GetCalculationModel and CreateUpdateHeaderSill depend on that call having run.
        /// </summary>
        private JoinedOpeningCalculationModel _calculationModel;
        /// <summary>
        /// Set by Init; CalculateIntermediateData and GetJoinConfig read this field rather than
        /// their arguments, so Init must come before them.
        /// </summary>
        private JoinedFrameOpening _jOpening;
        /// <summary>
        /// This field and the three below are set only by the placing constructor; with the
        /// geometry-only constructor they stay null.
        /// </summary>
        private readonly Level _frameHostLevel;
        /// <summary>
        /// Used with the frame and document to work out each top cripple line against the header
        /// beams.
        /// </summary>
        private readonly ProfileIntersectionProvider _intersectManager;
        private readonly FamilySymbol _verticalStudFS;
        private readonly WallFramingManager _wallFramingManager;

        /// <summary>
        /// Chains to the geometry-only constructor for host, frame, vectors and core width, then
        /// stores the level, intersection provider, stud symbol and framing manager needed to put
        /// beams into the document.
        /// </summary>
        public JoinedOpeningUpdater(FramingHost frameHost, Level frameHostLevel, TotalFrame frame, double coreLayerWidth,
            ProfileIntersectionProvider intersectManager, FrameVectors frameVectors, FamilySymbol verticalStudFS,
            WallFramingManager wallFramingManager)
            : this(frameHost, frame, frameVectors, coreLayerWidth)
        {
            _frameHostLevel = frameHostLevel;
            _intersectManager = intersectManager;
            _verticalStudFS = verticalStudFS;
            _wallFramingManager = wallFramingManager;
        }

        /// <summary>Works out the joined opening's geometry only; nothing is placed with it.</summary>
        public JoinedOpeningUpdater(FramingHost frameHost, TotalFrame frame, FrameVectors frameVectors, double coreLayerWidth)
            : base(frameHost, frame, frameVectors)
        {
            _coreLayerWidth = coreLayerWidth;
        }

        /// <summary>
        /// Only records the opening and computes nothing. CreateUpdate calls it itself, but a
        /// caller using CalculateIntermediateData or GetJoinConfig directly must call it first.
        /// </summary>
        public void Init(JoinedFrameOpening jOpening)
        {
            _jOpening = jOpening;
        }

        /// <summary>
        /// Null before the first CalculateIntermediateData call, otherwise the model built by the
        /// latest one.
        /// </summary>
        public JoinedOpeningCalculationModel GetCalculationModel()
        {
            return _calculationModel;
        }

        /// <summary>
        /// Places the joined opening's top cripples: for each run of cripples over its shared
        /// headers, the run's manager and placement (PrepareForTopCripleCreation), and the
        /// cripples at those places from the top of the run's header up to the frame's top, as
        /// the beams of the manager's left segment. Managers past the runs lose their beams.
        /// Returns true when the user stopped the work.
        /// </summary>
        public bool CreateUpdateTopCrippleStuds(JoinedFrameOpening jOpening)
        {
            // Each run pairs a cripple zone with its header; its position in this list is the
            // index passed to PrepareForTopCripleCreation, and the cleanup after the loop treats
            // managers below runs.Count as in use.
            var runs = GetTopCrippleCreationData(jOpening);
            for (var counter = 0; counter < runs.Count; counter++)
            {
                PrepareForTopCripleCreation(jOpening, runs[counter], counter, out _, out var symbol, out var manager, out var placement);
                var start = placement?.GeomericInfo?.CrippleZoneStartPoint;
                var segment = manager?.GetLeftSegment();
                // A run lacking a start point, a left segment or a stud symbol is skipped with its
                // beams left as they were, and its manager is kept because its index is below
                // runs.Count.
                if (start == null || segment == null || symbol == null)
                {
                    continue;
                }
                // Null when the run has no header or header manager; the value is passed on to the
                // line calculation as it is.
                var headerBeams = runs[counter].Header?.Header?.GetAllBeams(_doc, false);
                // Studs sit at StartOffset plus i times Spacing along LeftToRight from the zone
                // start: StartOffset 0.25, Spacing 1.33 and NeededCount 3 put them at 0.25, 1.58
                // and 2.91. Positions whose line comes back null are dropped, so fewer studs than
                // NeededCount can be placed.
                var lines = Enumerable.Range(0, placement.NeededCount)
                    .Select(i => Cripples.Top.TopCrippleSegmentsCalculator.GetCrippleLine(
                        start + _frameVectors.LeftToRight * (placement.StartOffset + i * placement.Spacing), headerBeams, 0, _frame,
                        _intersectManager, _doc))
                    .Where(x => x != null).ToList();
                // Brings the segment's beam count to the number of lines first; the loop below
                // then places beam j on line j.
                CrippleUpdaterBase.AddRemoveCrippleFramingBeams(lines.Count, null, segment, _doc);
                for (var j = 0; j < lines.Count; j++)
                {
                    Cripples.Top.TopCrippleUpdater.PlaceCrippleBeam(_frame, _frameHost, _frameHostLevel, segment, j, lines[j], symbol, jOpening.OpeningUid);
                }
                // Cancellation is checked once per run, after its cripples are placed, and only
                // counts while the progress bar is shown; stopping returns before the cleanup
                // below.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }
            // Managers past the last run have their beams deleted from the document and are then
            // removed from the list. Example: 3 managers and 2 runs delete the beams of manager 2
            // and remove one entry.
            for (var i = runs.Count; i < jOpening.TopCrippleManagers.Count; i++)
            {
                DocumentUtils.DeleteElements(jOpening.TopCrippleManagers[i].GetAllBeams(_doc), _doc);
            }
            if (jOpening.TopCrippleManagers.Count > runs.Count)
            {
                jOpening.TopCrippleManagers.RemoveRange(runs.Count, jOpening.TopCrippleManagers.Count - runs.Count);
            }
            return false;
        }

        /// <summary>
        /// The horizontal pass works out the in-betweens and builds the sills, headers, top support
        /// headers and their diagonal braces; the vertical pass builds the trimmers and the top
        /// trimmers on the in-betweens worked out before. Returns true when the user stopped the
        /// work.
        /// </summary>
        public bool CreateUpdate(JoinedFrameOpening jOpening, OpeningUpdateMode mode)
        {
            // Init comes first because CalculateIntermediateData reads _jOpening for the wall-link
            // flag.
            Init(jOpening);
            // In-betweens are recomputed only when horizontal updates are allowed. A vertical-only
            // update keeps the stored in-betweens unless there are none, so trimmers stay on the
            // same in-betweens as the sills and headers already built.
            CalculateIntermediateData(jOpening, mode.IsHorizontalUpdateAllowed());
            if (mode.IsHorizontalUpdateAllowed())
            {
                // Short-circuit order: braces are built only after the sill and header step ends
                // without being stopped.
                if (CreateUpdateHeaderSill(jOpening) || CreateUpdateOpeningHeaderDiagonalBraces(jOpening))
                {
                    return true;
                }
            }

            if (mode.IsVerticalUpdateAllowed())
            {
                // Trimmers read the sill and header pools stored on the opening by the horizontal
                // pass. Top trimmers run only if trimmer placement was not stopped.
                if (CreateUpdateTrimmer(jOpening) || CreateUpdateTopTrimmers(jOpening, false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the in-betweens from left to right. The first one drives the opening's left main
        /// trimmer and the last one the right main trimmer. Every inner one gets a set of four
        /// single trimmers (left, right, center, rotated center) kept in OtherTrimmerManagers at
        /// position index - 1. For each trimmer the line is reset, the type applied, the studs laid
        /// out against a header and a sill segment, and the start and end data set.
        /// </summary>
        private bool CreateUpdateTrimmer(JoinedFrameOpening jOpening)
        {
            try
            {
                // A missing list starts empty; sets are appended as inner in-betweens are reached.
                if (jOpening.OtherTrimmerManagers is null)
                {
                    jOpening.OtherTrimmerManagers = new List<InBetweenTrimmers>();
                }
                else
                {
                    // Only Count - 2 in-betweens are inner, so surplus sets lose their beams in
                    // the document and are dropped from the list. Example: 4 in-betweens and 3
                    // stored sets keep sets 0 and 1 and delete set 2.
                    if (jOpening.OtherTrimmerManagers.Count > _inBetweens.Count - 2)
                    {
                        var index = _inBetweens.Count - 2;
                        var count = jOpening.OtherTrimmerManagers.Count - index;
                        for (var i = index; i < jOpening.OtherTrimmerManagers.Count; i++)
                        {
                            DocumentUtils.DeleteElements(jOpening.OtherTrimmerManagers[i].GetAllBeams(_doc), _doc);
                        }

                        jOpening.OtherTrimmerManagers.RemoveRange(index, count);
                    }
                }

                for (var index = 0; index < _inBetweens.Count; index++)
                {
                    // With a single in-between, index 0 is also the last one, and only the left
                    // main trimmer branch runs for it.
                    if (index != 0 && index != _inBetweens.Count - 1)
                    {
                        var isNewtrimmerManager = true;
                        var inBetweenTrimmers = new InBetweenTrimmers();
                        // Set index - 1 exists when Count is at least index; for example index 2
                        // reuses entry 1 of a two-entry list. Otherwise a new set is built and
                        // appended further down, landing at index - 1 because earlier entries were
                        // filled in order.
                        if (jOpening.OtherTrimmerManagers.Count >= index)
                        {
                            inBetweenTrimmers = jOpening.OtherTrimmerManagers[index - 1];
                            isNewtrimmerManager = false;
                        }

                        inBetweenTrimmers.Uid = _inBetweens[index].Uid;
                        var inBetween = _inBetweens[index];
                        var sillSegments = jOpening.SillPool.FindSegmentByInBetween(inBetween);
                        var headerSegments = jOpening.HeaderPool.FindSegmentByInBetween(inBetween);

                        var left = inBetween.InBetween.Left.Line.GetLine();
                        var singleTrimmerLeft = inBetweenTrimmers.Left;
                        // A new manager gets one segment on the line. An existing one only has its
                        // curve moved, so the beams it already manages are kept.
                        if (singleTrimmerLeft is null)
                        {
                            singleTrimmerLeft = new SingleTrimmerStudManager(0);
                            var segment = new VerticalFrameSegment(left, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right);
                            singleTrimmerLeft.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            singleTrimmerLeft.GetLeftSegment().ProfileCurve.SetCurve(left);
                        }

                        inBetweenTrimmers.Left = singleTrimmerLeft;
                        // Only the left trimmer records the in-between uid; both side trimmers
                        // record the opening item on their side.
                        singleTrimmerLeft.InBetweenUid = inBetween.Uid;

                        singleTrimmerLeft.AttachedToOpeningUid = inBetween.InBetween.Left.Item;

                        var customTrimmerLeftType = inBetween.Config.Trimmer.LeftCustom;

                        // By default the left trimmer and its clicked segment use the first sill
                        // segment, and the join target is the last one. The right trimmer later
                        // uses the join target.
                        var sillSegmentLeft = sillSegments.First();
                        var sillSegmentLeftClickedSegment = sillSegments.First();
                        var sillSegmentLeftJoinWith = sillSegments.Last();


                        var headerSegmentLeft = headerSegments.First();

                        var right = inBetween.InBetween.Right.Line.GetLine();
                        // Inserted from the right, the left trimmer takes the right-side type, and
                        // both the clicked segment and the join target become the last sill
                        // segment.
                        if (inBetween.InsertFromRight)
                        {
                            customTrimmerLeftType = inBetween.Config.Trimmer.RightCustom;
                            // If that type runs from the bottom frame to the sill, the left stud
                            // line is cut to start where the right line's start projects onto it,
                            // still ending at the left line's end. The old beams manager is moved
                            // onto the new segment, so the beams it holds carry over.
                            if (customTrimmerLeftType.
                                ContainsTrimmerPosition(TrimmerType.BottomFrameToSill))
                            {
                                var modifLine = LineUtils.NewLineBound(
                                    ProjectionUtils.GetPointProjected(left,
                                        CurveUtils.GetEndPoint(right, 0)),
                                    CurveUtils.GetEndPoint(left, 1));

                                var framingBeamsMngr = singleTrimmerLeft.GetLeftSegment().ProfileCurve
                                    .FramingBeamsMngr;
                                var leftPart = new VerticalFrameSegment(modifLine, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                                leftPart.ProfileCurve.FramingBeamsMngr = framingBeamsMngr;

                                singleTrimmerLeft.LeftStuds.Segments.Clear();
                                singleTrimmerLeft.LeftStuds.Segments.Add(leftPart);
                            }

                            sillSegmentLeftClickedSegment = sillSegments.Last();
                            sillSegmentLeftJoinWith = sillSegments.Last();
                        }


                        // One preassembled flag from the in-between's trimmer config applies to
                        // all four single trimmers.
                        var isPreassembled = inBetween.Config.Trimmer.IsPreassembled;
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        TrimmerVM.UpdateTrimmerManager(singleTrimmerLeft, customTrimmerLeftType, _doc, _frame,
                            isPreassembled, false);
                        // The left trimmer lays out toward LeftToRight with no offset, between the
                        // first header segment and the first sill segment. The insert direction
                        // does not change this sill choice.
                        UpdateSingleTrimmerLayer(singleTrimmerLeft.GetLeftSegment(),
                            singleTrimmerLeft, headerSegmentLeft, sillSegmentLeft,
                            vector: _frameVectors.LeftToRight, jOpening.OpeningUid, offset: 0, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(inBetweenTrimmers.Left,
                            headerSegmentLeft, sillSegmentLeft, _doc, _frameVectors.Normal);

                        var singleTrimmerRight = inBetweenTrimmers.Right;
                        if (singleTrimmerRight is null)
                        {
                            singleTrimmerRight = new SingleTrimmerStudManager(0);
                            var segment = new VerticalFrameSegment(right, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                            singleTrimmerRight.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            singleTrimmerRight.GetLeftSegment().ProfileCurve.SetCurve(right);
                        }

                        inBetweenTrimmers.Right = singleTrimmerRight;

                        singleTrimmerRight.AttachedToOpeningUid = inBetween.InBetween.Right.Item;

                        var customTrimmerRightType = inBetween.Config.Trimmer.RightCustom;

                        // Inserted from the right, the right trimmer takes the left-side type and
                        // keeps its full line. Otherwise, when the right side is a door and the
                        // type runs from the bottom frame to the sill, its line is cut to start at
                        // the projection of the left line's start. In that case it joins the first
                        // sill segment instead of the last.
                        if (inBetween.InsertFromRight)
                        {
                            customTrimmerRightType = inBetween.Config.Trimmer.LeftCustom;
                        }
                        else if (RightSideOfInBetweenIsDoor(inBetween.InBetween,
                                     jOpening) &&
                                 customTrimmerRightType
                                     .ContainsTrimmerPosition(
                                         TrimmerType.BottomFrameToSill))
                        {
                            var modifLine = LineUtils.NewLineBound(
                                ProjectionUtils.GetPointProjected(right,
                                    CurveUtils.GetEndPoint(left, 0)),
                                CurveUtils.GetEndPoint(right, 1));

                            var framingBeamsMngr = singleTrimmerRight.GetLeftSegment().ProfileCurve
                                .FramingBeamsMngr;
                            var rightPart = new VerticalFrameSegment(modifLine, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right);
                            rightPart.ProfileCurve.FramingBeamsMngr = framingBeamsMngr;

                            singleTrimmerRight.LeftStuds.Segments.Clear();
                            singleTrimmerRight.LeftStuds.Segments.Add(rightPart);

                            sillSegmentLeftJoinWith = sillSegmentLeft;
                        }


                        TrimmerVM.UpdateTrimmerManager(singleTrimmerRight, customTrimmerRightType, _doc, _frame,
                            isPreassembled, false);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        // The right trimmer lays out from right to left (LeftToRight negated)
                        // against the last header segment and the chosen join sill segment.
                        var headerSegmentRight = headerSegments.Last();
                        UpdateSingleTrimmerLayer(singleTrimmerRight.GetLeftSegment(),
                            singleTrimmerRight, headerSegmentRight, sillSegmentLeftJoinWith,
                            vector: _frameVectors.LeftToRight.Negate(), jOpening.OpeningUid, offset: 0, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(inBetweenTrimmers.Right,
                            headerSegmentRight, sillSegmentLeftJoinWith, _doc, _frameVectors.Normal);

                        var singleTrimmerCenter = inBetweenTrimmers.Middle;
                        // Both center trimmers follow the in-between's common line.
                        var centerLine = inBetween.InBetween.Common.Line.GetLine();
                        if (singleTrimmerCenter is null)
                        {
                            var segment = new VerticalFrameSegment(centerLine, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                            singleTrimmerCenter = new SingleTrimmerStudManager(0);
                            singleTrimmerCenter.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            singleTrimmerCenter.GetLeftSegment().ProfileCurve.SetCurve(centerLine);
                        }

                        inBetweenTrimmers.Middle = singleTrimmerCenter;
                        var customTrimmerCenterType = inBetween.Config.Trimmer.CenterCustom;
                        TrimmerVM.UpdateTrimmerManager(singleTrimmerCenter, customTrimmerCenterType, _doc, _frame,
                            isPreassembled, false);


                        // The center's half width is added and then taken away again. The offset
                        // therefore equals the left trimmer width plus the side-to-middle distance
                        // minus half the gap. Example: left width 0.125, distance 0.25, gap 1.0
                        // and center width 0.1 give 0.125 + 0.25 + 0.05 - 0.5 - 0.05 = -0.125.
                        var gapWidthValue = inBetween.InBetween.GapWidth / 2;
                        var leftOffset = singleTrimmerLeft.GetWidthLeft()
                                         + inBetween.Config.Trimmer
                                             .GetDistanceFromSideOuterToOuterMiddle(_frameVectors, inBetween, _doc,
                                                 _coreLayerWidth)
                                         + singleTrimmerCenter.GetWidthLeft() / 2;

                        var offset = leftOffset - gapWidthValue;

                        offset += -(singleTrimmerCenter.GetWidthLeft() / 2);

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        // Both center trimmers use the last header segment and the clicked sill
                        // segment, which is the first sill segment unless the in-between is
                        // inserted from the right.
                        var headerSegment = headerSegments.Last();
                        UpdateSingleTrimmerLayer(singleTrimmerCenter.GetLeftSegment(),
                            singleTrimmerCenter, headerSegment,
                            sillSegmentLeftClickedSegment,
                            vector: _frameVectors.LeftToRight, jOpening.OpeningUid, offset, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(inBetweenTrimmers.Middle,
                            headerSegment, sillSegmentLeftClickedSegment, _doc, _frameVectors.Normal);


                        // The rotated center reuses the center line and the center's header and
                        // sill choice, with its own rotated type and offset.
                        var singleTrimmerRotatedCenter = inBetweenTrimmers.RotatedCenter;
                        if (singleTrimmerRotatedCenter is null)
                        {
                            var segment = new VerticalFrameSegment(centerLine, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                            singleTrimmerRotatedCenter = new SingleTrimmerStudManager(0);
                            singleTrimmerRotatedCenter.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            singleTrimmerRotatedCenter.GetLeftSegment().ProfileCurve.SetCurve(centerLine);
                        }

                        inBetweenTrimmers.RotatedCenter = singleTrimmerRotatedCenter;

                        // A new set joins the list only here. A stop at an earlier check returns
                        // before it is added, while a stop at the rotated center's check comes
                        // after.
                        if (isNewtrimmerManager)
                        {
                            jOpening.OtherTrimmerManagers.Add(inBetweenTrimmers);
                        }

                        var customCenterRotatedTrimmerType = inBetween.Config.Trimmer.CenterCustomRotated;

                        TrimmerVM.UpdateTrimmerManager(singleTrimmerRotatedCenter, customCenterRotatedTrimmerType,
                            _doc, _frame, isPreassembled, false);

                        // Centers the rotated trimmer on the line: a first left item dimension of
                        // 0.3 gives an offset of -0.15.
                        var offsetRotatedCenter =
                            -(singleTrimmerRotatedCenter.GetFirstItemDimension(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left) / 2);

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        UpdateSingleTrimmerLayer(singleTrimmerRotatedCenter.GetLeftSegment(),
                            singleTrimmerRotatedCenter, headerSegment,
                            sillSegmentLeftClickedSegment,
                            vector: _frameVectors.LeftToRight, jOpening.OpeningUid, offsetRotatedCenter, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(inBetweenTrimmers.RotatedCenter,
                            headerSegment, sillSegmentLeftClickedSegment, _doc, _frameVectors.Normal);
                    }
                    else if (index == 0)
                    {
                        // The first in-between drives the opening's left main trimmer. It uses the
                        // in-between's right line and the opening's left trimmer settings rather
                        // than the in-between config.
                        var inBetween = _inBetweens[index];
                        var customTrimmerLeftType = jOpening.GetTrimmerSettings(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left, _frame, _frameHost);
                        var left = inBetween.InBetween.Right.Line.GetLine();

                        if (jOpening.LeftTrimmerManager is null)
                        {
                            var segment = new VerticalFrameSegment(left, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                            jOpening.LeftTrimmerManager =
                                new MainTrimmerStudManager(MainTrimmerStudManager.CountOfTrimmerManagers);
                            jOpening.LeftTrimmerManager.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            jOpening.LeftTrimmerManager.GetLeftSegment().ProfileCurve
                                .SetCurve(left);
                        }

                        jOpening.LeftTrimmerManager.CustomTrimmerType = customTrimmerLeftType;
                        jOpening.LeftTrimmerManager.AttachedToOpeningUid = inBetween.InBetween.Right.Item;

                        // Main trimmers are never preassembled here; the last flag is false for
                        // the left main trimmer and true for the right one.
                        TrimmerVM.UpdateTrimmerManager(jOpening.LeftTrimmerManager,
                            customTrimmerLeftType, _doc, _frame, false, false);

                        var sillSegments = jOpening.SillPool.FindSegmentByInBetween(inBetween);
                        var headerSegments = jOpening.HeaderPool.FindSegmentByInBetween(inBetween);

                        // The left main trimmer pairs the first header and first sill segment and
                        // lays out from right to left.
                        var headerSegmentLeft = headerSegments.First();

                        var sillSegmentLeftJoinWith = sillSegments.First();

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        UpdateSingleTrimmerLayer(jOpening.LeftTrimmerManager.GetLeftSegment(),
                            jOpening.LeftTrimmerManager,
                            headerSegmentLeft, sillSegmentLeftJoinWith,
                            vector: _frameVectors.LeftToRight.Negate(), jOpening.OpeningUid, offset: 0, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.LeftTrimmerManager,
                            headerSegmentLeft, sillSegmentLeftJoinWith, _doc, _frameVectors.Normal);

                        // Beams of the main trimmer's child managers are deleted on every update;
                        // the Children list itself is left as it is.
                        if (jOpening.LeftTrimmerManager.Children != null)
                        {
                            foreach (var child in jOpening.LeftTrimmerManager.Children)
                            {
                                DocumentUtils.DeleteElements(child.GetAllBeams(_frameHost.Document, null), _frameHost.Document);
                            }
                        }
                    }
                    else if (index == _inBetweens.Count - 1)
                    {

                        // The last in-between drives the right main trimmer. It uses the
                        // in-between's left line, the opening's right settings, the last header
                        // and last sill segment, and lays out toward LeftToRight.
                        var inBetween = _inBetweens[index];
                        var customTrimmerRightType = jOpening.GetTrimmerSettings(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right, _frame, _frameHost);
                        var right = inBetween.InBetween.Left.Line.GetLine();

                        if (jOpening.RightTrimmerManager is null)
                        {
                            var segment = new VerticalFrameSegment(right, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right);
                            jOpening.RightTrimmerManager =
                                new MainTrimmerStudManager(MainTrimmerStudManager.CountOfTrimmerManagers);
                            jOpening.RightTrimmerManager.LeftStuds.Segments.Add(segment);
                        }
                        else
                        {
                            jOpening.RightTrimmerManager.GetLeftSegment().ProfileCurve
                                .SetCurve(right);
                        }

                        jOpening.RightTrimmerManager.CustomTrimmerType = customTrimmerRightType;
                        jOpening.RightTrimmerManager.AttachedToOpeningUid = inBetween.InBetween.Left.Item;
                        TrimmerVM.UpdateTrimmerManager(jOpening.RightTrimmerManager,
                            customTrimmerRightType, _doc, _frame, false, true);

                        var sillSegments = jOpening.SillPool.FindSegmentByInBetween(inBetween);
                        var headerSegments = jOpening.HeaderPool.FindSegmentByInBetween(inBetween);

                        var headerSegmentRight = headerSegments.Last();

                        var sillSegmentLeftJoinWith = sillSegments.Last();

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        UpdateSingleTrimmerLayer(jOpening.RightTrimmerManager.GetLeftSegment(),
                            jOpening.RightTrimmerManager,
                            headerSegmentRight, sillSegmentLeftJoinWith,
                            vector: _frameVectors.LeftToRight, jOpening.OpeningUid, offset: 0, isMain: false, isRightMain: false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.RightTrimmerManager,
                            headerSegmentRight, sillSegmentLeftJoinWith, _doc, _frameVectors.Normal);

                        if (jOpening.RightTrimmerManager.Children != null)
                        {
                            foreach (var child in jOpening.RightTrimmerManager.Children)
                            {
                                DocumentUtils.DeleteElements(child.GetAllBeams(_frameHost.Document, null), _frameHost.Document);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Reached both on normal completion and after a swallowed exception, so a failure
            // partway through still reports that the user did not stop.
            return false;
        }


        /// <summary>
        /// Fills the shared _inBetweens and rebuilds the calculation model that the sill, header
        /// and trimmer steps read. When the opening has no in-betweens, they are built fresh with
        /// the wall-link flag false. Otherwise they are recomputed with the opening's
        /// UpdateOpeningByWallLink flag when updateInBetweens is true, and kept as stored when it
        /// is false.
        /// </summary>
        public void CalculateIntermediateData(JoinedFrameOpening jOpening,
            bool updateInBetweens = true)
        {
            if (jOpening.InBetweens is null ||
                (jOpening.InBetweens is not null && jOpening.InBetweens.InBetweens.Count == 0))
            {
                jOpening.InBetweens = new JoinedOpeningInBetweens();
                jOpening.InBetweens.InBetweens = GetInBetweens(jOpening, false);
            }
            else if (updateInBetweens)
            {
                // The flag comes from _jOpening, not the argument, so Init must have been called
                // with the same opening.
                var inbetweens = GetInBetweens(jOpening,
                    _jOpening.UpdateOpeningByWallLink);
                jOpening.InBetweens.InBetweens = inbetweens;
            }

            // Shares the list held by the opening, so later steps and the opening see the same
            // in-betweens.
            _inBetweens = jOpening.InBetweens.InBetweens;

            // A new model on every call; it also receives this updater.
            _calculationModel = new JoinedOpeningCalculationModel(jOpening, _inBetweens, _frameVectors, _coreLayerWidth, this);
        }


        /// <summary>
        /// Builds the sill when the model's bottom is valid, then the header and top support header
        /// when its top is valid, and regenerates the document last. Any exception, including a
        /// missing model when CalculateIntermediateData has not run, ends the step silently with
        /// false.
        /// </summary>
        public bool CreateUpdateHeaderSill(JoinedFrameOpening jOpening)
        {
            try
            {
                if (_calculationModel.IsBottomValid())
                {
                    CreateUpdateOpeningSill(jOpening);
                }


                // A stop after the sill skips the headers and the regeneration.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                if (_calculationModel.IsTopValid())
                {
                    CreateUpdateOpeningHeader(jOpening, Mark.StudType.HeaderStud);
                    CreateUpdateOpeningTopSupportHeader(jOpening, Mark.StudType.TopSupportHeaderStud);
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // Reached only when neither check stopped the work, so a stopped update leaves the
                // document unregenerated here.
                DocumentRefreshUtils.RegenerateDocument(_doc);
            }
            catch
            {
                // ignored
            }


            return false;
        }

        /// <summary>
        /// The last uid shared on the left line and the first uid shared on the right line name the
        /// two neighbouring openings whose join config is looked up. An empty SharedBetween, or any
        /// other failure, yields null.
        /// </summary>
        public JoinedOpeningConfig GetJoinConfig(SharedBetweenOpenings<Line> fromRight,
            SharedBetweenOpenings<Line> fromLeft)
        {
            JoinedOpeningConfig joinedConfig = null;
            try
            {
                var leftInJoinUid = fromLeft.SharedBetween.Last();
                var rightInJoinUid = fromRight.SharedBetween.First();

                joinedConfig = GetJoinConfig(leftInJoinUid, rightInJoinUid);
            }
            catch
            {
                // ignored
            }

            return joinedConfig;
        }

        /// <summary>
        /// Resolves both uids against _jOpening, so Init must have run. Returns null when a lookup
        /// or GetConfig throws.
        /// </summary>
        private JoinedOpeningConfig GetJoinConfig(string leftInJoinUid, string rightInJoinUid)
        {
            JoinedOpeningConfig joinedConfig = null;
            try
            {
                var leftFrameOpening = _jOpening.FindFrameOpening(leftInJoinUid);
                var rightFrameOpening = _jOpening.FindFrameOpening(rightInJoinUid);

                joinedConfig = GetConfig(leftFrameOpening, rightFrameOpening, _jOpening, false);
            }
            catch
            {
                // ignored
            }

            return joinedConfig;
        }

        /// <summary>
        /// Works out the shared sills, builds or updates the sill of each segment, then stores them
        /// as the opening's SillPool, which the trimmer pass reads for its sill segments.
        /// </summary>
        private void CreateUpdateOpeningSill(JoinedFrameOpening jOpening)
        {
            try
            {
                var sills = GetNewOrUpdatedSharedSills(jOpening);
                foreach (var segmentAndSill in sills.SharedSegments)
                {
                    CreateUpdateOpeningSill(segmentAndSill, jOpening.OpeningUid);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        // A stop, like an exception, returns before SillPool is replaced, so the
                        // opening keeps its previous pool even though some sills may already be
                        // updated.
                        return;
                    }
                }

                jOpening.SillPool = sills;
            }
            catch
            {
                // ignored
            }
        }
    }
}
