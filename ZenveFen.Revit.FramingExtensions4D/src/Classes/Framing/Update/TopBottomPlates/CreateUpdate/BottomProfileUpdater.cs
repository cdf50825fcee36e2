/*
 * Brings a frame's existing bottom plate or bottom pad profile (current) in line with a computed
 * target profile (needed), then rebuilds the beams of each resulting segment. UpdateBottomSegments
 * runs the steps in order: an optional profile-node update, offsets on the needed model,
 * uncut-plate nodes, temporary split beams, copying needed into current, split calculation, list
 * syncing, miter planes, and finally a per-segment updater for the left group and then the right
 * group. _profileSideData is rebuilt on every update call, and GetBottomPadSideWidth reads it.
 * Most methods wrap their body in a catch that swallows exceptions, so a throw silently ends the
 * rest of that method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public class BottomProfileUpdater {
        private readonly TotalFrame _frame;
        /// <summary>
        /// The initializer is replaced in the constructor, so this field holds the caller's list by
        /// reference.
        /// </summary>
        private readonly List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;

        /// <summary>
        /// These are public and can be read or replaced from outside; _neededTJoinSplits is
        /// filtered into a new list before split calculation, and _profileSideData is replaced on
        /// every UpdateBottomSegments call.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        public ProfileSideData _profileSideData;
        /// <summary>
        /// Passed through to MitterByParameters.FillMiterByParameterValues when start/end offsets
        /// are applied; this class never invokes it directly.
        /// </summary>
        private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
        /// <summary>
        /// Refreshed from the host's Fv at the start of each UpdateBottomSegments, so ApplyOffsets
        /// and ApplyFrameEndsOffset use the value from the latest update or from construction.
        /// </summary>
        private FrameVectors _frameVectors;
        /// <summary>
        /// Set only when isBottomPad is true and otherwise keeps the enum's default value. It
        /// selects the uncut-plate setting, the split beam block and the per-segment updater, while
        /// GetPlateStudType follows the per-call isBottomPlate flag instead.
        /// </summary>
        private readonly StudType _studType;
        /// <summary>
        /// Per-call mode flag that defaults to true and is overwritten by every
        /// UpdateBottomSegments call.
        /// </summary>
        private bool _isBottomPlate = true;

        public BottomProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback,
            bool isBottomPad
        ) {
            _frame = frame;
            _frameManager = frameManager;
            _frameHost = _frameManager.FrameHost;
            _openingBoxes = openingBoxes;
            _neededTJoinSplits = neededTJoinSplits;
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;

            _frameVectors = frameManager.FrameHost.Fv;
            // Initial side data; UpdateBottomSegments replaces it before using it, so this value
            // only matters to GetBottomPadSideWidth calls made before any update.
            _profileSideData = TmpProfileSideDataUtils.GetProfileSideData(frame, isBottomPad);

            if (isBottomPad) {
                _studType = StudType.BottomPad;
            }
        }

        /// <summary>
        /// addStartEndOffset enables the miter and frame-end offsets in ApplyOffsets.
        /// canChangeProfileNodes allows the node update and is passed to the copy and sync steps.
        /// calledFromCreateFrame enables temporary split beams. isBottomPlate false means a bottom
        /// pad.
        /// </summary>
        public void UpdateBottomSegments(
            BottomProfileModel current,
            BottomProfileModel neededBottomProfileModel,
            bool addStartEndOffset = false,
            bool canChangeProfileNodes = false,
            bool calledFromCreateFrame = false,
            bool isBottomPlate = true,
            bool isFinalRoundOfUpdate = true
        ) {
            // The whole sequence sits in one try, so an exception at any step skips every later
            // step and no error reaches the caller.
            try {
                _isBottomPlate = isBottomPlate;

                _frameVectors = _frameHost.Fv;
                if (!_isBottomPlate) {
                    canChangeProfileNodes = true; // profile nodes for bottom pads are affected by bottom studs
                }

                // The isBottomPad argument is the inverse of _isBottomPlate. The refresh is given
                // a null segment and so returns the data unchanged: for a plate, Offset is
                // frame.GetBottomOffset(true), and for a pad it is not assigned.
                _profileSideData = TmpProfileSideDataUtils.GetProfileSideData(_frame, !_isBottomPlate)
                    .RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(null, _frame);

                // Nothing happens when current has neither group, because every later step works
                // on these two groups.
                if (current.LeftSegmentGroup != null || current.RightSegmentGroup != null) {
                    // Computed once and reused by both copy steps below.
                    var recreateAllBottom = BottomProfileModelUtils.RecreateAllBottom(current, neededBottomProfileModel);
                    // The non-short-circuit | binds tighter than &&, so this reads
                    // (canChangeProfileNodes | recreateAllBottom) && _isBottomPlate. Bottom pads
                    // therefore never reach the node update, even though canChangeProfileNodes was
                    // forced true for them above.
                    if (canChangeProfileNodes | recreateAllBottom && _isBottomPlate) {
                        // The static flag is held false only while UpdateProfileNodes runs and is
                        // set back to true afterwards.
                        FramingUpdater.UPDATE_RIDGE_BEAMS = false;
                        var bottomRidgeUpdater = new BottomRidgeUpdater(_frameManager, _openingBoxes);
                        bottomRidgeUpdater.UpdateProfileNodes(_frame.BottomProfileNodes, neededBottomProfileModel.ProfileNodes);
                        FramingUpdater.UPDATE_RIDGE_BEAMS = true;
                    }

                    // Offsets are applied to the needed model before anything is copied into
                    // current, so the copies below carry the offset geometry.
                    ApplyOffsets(neededBottomProfileModel, addStartEndOffset, _profileSideData.RotateBySlope);

                    // deal with cutoff bottom plates near openings
                    var unCutPlateUpdater = new UncutPlateUpdater(_frameHost.Document, _frameHost.Fv,
                        PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(_frame, _studType).Settings.CountOfUncutPlatesThroughOpening > 0
                    );
                    unCutPlateUpdater.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);
                    // Shared by the insert-curve lambda below, which computes each segment's
                    // FirstBeamBottom insert line on demand.
                    var bottomCurveCalculator = new BottomProfileInsertLineCalculator(_frameManager);

                    // we need to add temp beams for split, otherwise beams will be none
                    var splitCurveGetter =
                        new PlateSplitUpdater(
                            _frame,
                            _studType,
                            bottomSegment => { // to get needed insert curve before beams are ready, if are loaded from history
                                return bottomCurveCalculator.
                                    GetBottomSegmentInsertCurve2(bottomSegment,
                                    PlateInsertLineType.FirstBeamBottom);
                            }
                        );

                    // Adds beams only when calledFromCreateFrame is true. Each needed segment gets
                    // one temporary beam per beam in its plate block, placed on the curve from the
                    // lambda.
                    splitCurveGetter.AddTempFramingBeamsForSplit(neededBottomProfileModel, calledFromCreateFrame);

                    // The copy runs twice around the second uncut-node pass, so that pass works
                    // against an already updated current and the second copy runs after it. Both
                    // copies use the same recreateAllBottom value.
                    BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, recreateAllBottom);
                    unCutPlateUpdater.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);
                    BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, recreateAllBottom);
                    // T-join splits flagged as having a gap are left out here, while plate splits
                    // are passed as they are.
                    SplitPlateUtilities.CalculateSplits(_frameHost.Document, current,
                        GetTJoinSplitsForTopBottomPlateSplitting(), _neededTopBottomPlateSplits, 0, 0, _frame, _studType);

                    // Sync trims or extends current's segment lists to needed's length by index,
                    // deletes the beams of dropped segments, and updates each kept segment from
                    // its needed counterpart.
                    var plateSegmentSync = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);
                    plateSegmentSync.Sync(current?.LeftSegmentGroup?.Segments, neededBottomProfileModel?.LeftSegmentGroup?.Segments);
                    plateSegmentSync.Sync(current?.RightSegmentGroup?.Segments, neededBottomProfileModel?.RightSegmentGroup?.Segments);

                    // Miter planes are filled on current (not needed) after syncing, using
                    // BottomPad or BottomStud according to this call's isBottomPlate.
                    var bottomMiter = new BottomPlateEndPointMiter(_frame, _frameHost.Document, null);
                    bottomMiter.FillPlanes(current?.LeftSegmentGroup, current?.RightSegmentGroup, GetPlateStudType());

                    // The static UpdatingLeft flag is true while the left group is processed,
                    // false for the right group, and stays false after this call.
                    FramingUpdater.UpdatingLeft = true;
                    if (current.LeftSegmentGroup != null) {
                        UpdateSegments(current.LeftSegmentGroup.Segments);
                    }
                    FramingUpdater.UpdatingLeft = false;
                    if (current.RightSegmentGroup != null) {
                        UpdateSegments(current.RightSegmentGroup.Segments);
                    }
                }
            }
            catch {
                // ignored
            }
        }

        /// <summary>
        /// Follows the per-call _isBottomPlate, unlike _studType, which is fixed in the
        /// constructor.
        /// </summary>
        private StudType GetPlateStudType() {
            if (!_isBottomPlate) {
                return StudType.BottomPad;
            }
            return StudType.BottomStud;
        }

        /// <summary>
        /// Works on the needed model only. The inner offset is always applied. Miter values, slope
        /// triangles and frame-end offsets are applied only when addStartEndOffset is true.
        /// ShorthenToSide runs last unless an earlier step throws.
        /// </summary>
        public void ApplyOffsets(BottomProfileModel neededBottomProfileModel, 
            bool addStartEndOffset, bool rotateBySlope) {
            try {
                BottomProfileModelUtils.UpdateTopBottomInnerOffset(neededBottomProfileModel, _frameManager, _frameVectors.LeftToRight);

                if (addStartEndOffset) {
                    var normal = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    // The frame's bottom-to-top vector serves as the miter normal, and the
                    // bottom-corner-ridge setting and tool settings decide how the left and right
                    // needed segments are mitered.
                    MitterByParameters.FillMiterByParameterValues(normal, _frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges(),
                                0, _setMostLeftandRightFlangeCallback, _frame, rotateBySlope,
                                neededBottomProfileModel?.LeftSegmentGroup?.Segments,
                                neededBottomProfileModel?.RightSegmentGroup?.Segments, bottom: true,
                                mitterPlates: _frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value,
                                applyMitterOffToWallToolMitterTopBottomPlates: _frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
                    
                    // Applied to the first and last side segments, which are both frame ends. An
                    // empty SideSegments list makes First() throw; the catch swallows it, and
                    // ShorthenToSide is then skipped.
                    WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.First(), _frameHost.Document, _frame,
                        _frameManager.NeededTopProfileModel, neededBottomProfileModel, _frameHost.Fv);
                    WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.Last(), _frameHost.Document, _frame,
                        _frameManager.NeededTopProfileModel, neededBottomProfileModel, _frameHost.Fv);

                    if (addStartEndOffset) {
                        ApplyFrameEndsOffset(_frame,
                            neededBottomProfileModel.LeftSegmentGroup, neededBottomProfileModel.RightSegmentGroup);
                    }
                }
                ShorthenToSide(neededBottomProfileModel);
            }
            catch {
                //
            }
        }

        /// <summary>
        /// Does nothing unless the global TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE setting is on; the
        /// manager's needed top profile model is passed along with the bottom one.
        /// </summary>
        public void ShorthenToSide(BottomProfileModel neededBottomProfileModel) {
            if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE) {
                WallFramingManager.ShortehnBottomToSide(_frameManager.FrameHost.Document,
                    _frameManager.FrameHostProfile, neededBottomProfileModel,
                    _frameManager.NeededTopProfileModel, _frame, _frameManager);
            }
        }

        /// <summary>
        /// Offsets the outermost segment at each frame end. Left and right run in separate try
        /// blocks, so a failure on one side does not stop the other.
        /// </summary>
        public void ApplyFrameEndsOffset(TotalFrame frame, LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup) {
            try {
                // True only when the two groups hold exactly one segment between them, such as
                // left 1 and right 0, or left 0 and right 1. Left 1 and right 1 gives false. A
                // null group yields a null count, which equals neither 0 nor 1, so the flag is
                // then false.
                var andAlsoOnFrameExternalEdge = leftSegmentGroup?.Segments?.Count == 1 && rightSegmentGroup?.Segments?.Count == 0 ||
                                                 leftSegmentGroup?.Segments?.Count == 0 && rightSegmentGroup?.Segments?.Count == 1;
                // start and end are the frame's extreme points along LeftToRight, and each becomes
                // the origin of a plane whose normal is that vector.
                _frameManager.GetFrameStartEndPointSimple(frame, frame.CommonWallFrameInfo.FrameV.LeftToRight, out var start, out var end);

                try {
                    var leftStartPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, start);
                    // The segment closest to the start plane is searched across both groups, so it
                    // may come from the right group; segments that are not BottomProfileSegment
                    // are skipped by the type check.
                    if (ProfileSegmentUtils.GetSegmentClosestToPlane(leftStartPlane, leftSegmentGroup.Segments, rightSegmentGroup.Segments) is BottomProfileSegment leftSeg) {
                        // A segment cut by a corner opening keeps its end, and neither it nor its
                        // uncut twin gets the offset.
                        if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(leftSeg)) {
                            CommonPlateUtils.ApplyFrameEndsOffset(leftSeg, leftSeg.ProfileCurve.GetCurve(), FrameSide.Left, leftStartPlane, andAlsoOnFrameExternalEdge,
                                frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);
                            // The uncut segment gets the same offset using its own curve, in its
                            // own try, so a failure there leaves the main segment's offset in
                            // place.
                            if (leftSeg.UnCutSegment != null) {
                                try {
                                    CommonPlateUtils.ApplyFrameEndsOffset(leftSeg.UnCutSegment, leftSeg.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Left, leftStartPlane,
                                        andAlsoOnFrameExternalEdge, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);
                                }
                                catch {
                                    //
                                }
                            }
                        }
                    }
                }
                catch {
                    //
                }

                try {
                    // With a single segment only the left pass runs, and the flag passed to it is
                    // then true.
                    if (!andAlsoOnFrameExternalEdge) {
                        var rightEndPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, end);
                        if (ProfileSegmentUtils.GetSegmentClosestToPlane(rightEndPlane, leftSegmentGroup.Segments, rightSegmentGroup.Segments) is BottomProfileSegment rightSeg
                            && !CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(rightSeg)) {
                            // The right end uses EndToStartDirection, whereas the left end used
                            // StartToEndDirection.
                            CommonPlateUtils.ApplyFrameEndsOffset(rightSeg, rightSeg.ProfileCurve.GetCurve(), FrameSide.Right, rightEndPlane, andAlsoOnFrameExternalEdge,
                                frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);
                            if (rightSeg.UnCutSegment != null) {
                                try {
                                    CommonPlateUtils.ApplyFrameEndsOffset(rightSeg.UnCutSegment, rightSeg.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Right, rightEndPlane,
                                        andAlsoOnFrameExternalEdge, frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(), _frameVectors.LeftToRight,
                                        _frame);
                                }
                                catch {
                                    //
                                }
                            }
                        }
                    }
                }
                catch {
                    //
                }
            }
            catch {
                //
            }
        }

        /// <summary>
        /// Segments are processed in list order, and a failure on one does not stop the next
        /// because UpdateBottom catches its own exceptions.
        /// </summary>
        private void UpdateSegments(List<BottomProfileSegment> toUpdateSegmentGroup) {
            foreach (var bottomSegment in toUpdateSegmentGroup) {
                UpdateBottom(bottomSegment);
            }
        }

        private void UpdateBottom(BottomProfileSegment bottomSegment) {
            try {
                if (bottomSegment == null) {
                    return;
                }

                // Segments that pass the validity check are rebuilt by the stud-type updater;
                // segments that fail it have all their beams removed from the document instead.
                if (FullTopBottomProfileUpdaterBase.TopProfileIsValid(bottomSegment, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges())) {
                    UpdateBottomCustom(bottomSegment);
                }
                else {
                    bottomSegment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
                }
            }
            catch {
                //
            }
        }

        private void UpdateBottomCustom(ProfileSegment bottomSegment) {
            try {
                // The updater is chosen by the constructor's _studType, not by the per-call plate
                // flag.
                var updater = BottomPlateUpdater.GetUpdater(_frameManager, _studType);
                updater.Update(bottomSegment);
            }
            catch {
                //
            }
        }

        private List<SegmentSplitInfo> GetTJoinSplitsForTopBottomPlateSplitting() {
            // FindAll builds a new list, so _neededTJoinSplits itself keeps the gap-flagged
            // entries.
            return _neededTJoinSplits.FindAll(tjoin => !tjoin.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap));
        }

        /// <summary>
        /// Reads the side data from the latest update, or from the constructor if no update has run
        /// yet.
        /// </summary>
        internal double GetBottomPadSideWidth() {
            return _profileSideData.SideWidth;
        }
    }
}
