/*
 * Brings one frame's top plates or top cover in line with a needed top profile model, then
 * rebuilds the plate beams segment by segment. Update runs in a fixed order: ridge nodes, offsets
 * on the needed model, uncut plates, temporary split beams, updating the current model from the
 * needed one, splits, segment sync, miter planes, then beams for the left group and then the
 * right. Two static flags on FramingUpdater are switched during the run and always restored. Every
 * stage swallows its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Rebuilds the top plates or the top cover of one frame so they match a needed top profile
    /// model, then regenerates the plate beams segment by segment (the top twin of
    /// BottomProfileUpdater).
    /// </summary>
    public class TopProfileUpdater
    {
        private readonly TotalFrame _frame;
        private readonly List<OrientedXYZBox> _openingBoxes;
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
        /// <summary>
        /// Defaults to TopStud and becomes TopCover in the constructor for a top cover. It selects
        /// the plate settings, splits, miters and beam updater.
        /// </summary>
        private readonly StudType _studType = StudType.TopStud;
        private readonly bool _isTopCover;

        /// <summary>
        /// These fields are public and mutable. Null lists passed to the constructor become empty
        /// ones, so the split steps never see null.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        /// <summary>
        /// Rebuilt at the start of every Update, so it reflects the frame's current settings, not
        /// only those at construction.
        /// </summary>
        public ProfileSideData _profileSideData;

        public TopProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback,
            bool isTopCover)
        {
            _frame = frame;
            _frameManager = frameManager;
            _frameHost = frameManager.FrameHost;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
            _neededTJoinSplits = neededTJoinSplits ?? new List<SegmentSplitInfo>();
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits ?? new List<SegmentSplitInfo>();
            _setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;
            _isTopCover = isTopCover;
            if (isTopCover)
            {
                _studType = StudType.TopCover;
            }
            _profileSideData = GetProfileSideData();
        }

        /// <summary>The side data of the top: its offset, host type, slope and whether the plates follow the slope.</summary>
        private ProfileSideData GetProfileSideData()
        {
            var data = new ProfileSideData
            {
                FrameHostType = _frame.CommonWallFrameInfo.FrameHostType,
                FrameHostSlope = _frame.CommonWallFrameInfo.FrameHostSlope,
                RotateBySlope = _frame.IsTopRotateBySlope(),
            };
            if (!_isTopCover)
            {
                // Only top plates get the frame's top offset. For a top cover, Offset stays at its
                // default.
                data.Offset = _frame.GetTopOffset(true);
            }
            return data;
        }

        /// <summary>
        /// Brings the current top profile to the needed one: the ridge nodes (when the profile is
        /// rebuilt or nodes may change), the offsets, the uncut plates, the splits, the segments
        /// themselves, the miter planes, and then the beams of each segment.
        /// </summary>
        public void Update(TopProfileModel current, TopProfileModel needed, bool addStartEndOffset = false,
            bool isFinalRoundOfUpdate = true, bool calledFromCreateFrame = false, bool isTopPlate = true, bool canChangeProfileNodes = false)
        {
            try
            {
                // Needs both models, and at least one segment group on the current model.
                if (current == null || needed == null || (current.LeftSegmentGroup == null && current.RightSegmentGroup == null))
                {
                    return;
                }
                _profileSideData = GetProfileSideData();
                // When the models call for a full rebuild, ridge nodes are updated even without
                // canChangeProfileNodes. The same flag goes to both profile updates below.
                bool recreateAll = TopProfileModelUtils.Recreate(current, needed);
                if (isTopPlate && (canChangeProfileNodes || recreateAll))
                {
                    // Ridge beam updating is off while nodes change. The finally turns it back on
                    // even when the node update throws.
                    FramingUpdater.UPDATE_RIDGE_BEAMS = false;
                    try
                    {
                        new RidgeUpdaterBase<TopProfileNode>(_frameManager, _openingBoxes).UpdateProfileNodes(_frame.TopProfileNodes, needed.ProfileNodes);
                    }
                    finally
                    {
                        FramingUpdater.UPDATE_RIDGE_BEAMS = true;
                    }
                }

                // Offsets go onto the needed model first, so every later step that copies from it
                // sees the offset geometry.
                ApplyOffsets(needed, addStartEndOffset, _profileSideData.RotateBySlope);

                // The updater is told whether the top plate settings ask for at least one uncut
                // plate through openings.
                var unCutPlateUpdater = new UncutPlateUpdater(_frameHost.Document, _frameHost.Fv,
                    PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(_frame, _studType).Settings.CountOfUncutPlatesThroughOpening > 0);
                unCutPlateUpdater.UpdateUnCutNodes(needed, current, isTopPlate);

                var topCurveCalculator = new TopProfileInsertLineCalculator(_frameManager);
                // Split beams are placed along the bottom line of the first beam of each top
                // segment.
                var splitCurveGetter = new PlateSplitUpdater(_frame, _studType,
                    topSegment => topCurveCalculator.GetTopInsertCurve(topSegment, PlateInsertLineType.FirstBeamBottom));
                splitCurveGetter.AddTempFramingBeamsForSplit(needed, calledFromCreateFrame);

                // The profile update and the uncut pass alternate. The second uncut pass sees the
                // current model already updated from needed, and the last profile update takes in
                // its result.
                TopProfileModelUtils.UpdateTopProfileFromNeeded(current, needed, canChangeProfileNodes, recreateAll);
                unCutPlateUpdater.UpdateUnCutNodes(needed, current, isTopPlate);
                TopProfileModelUtils.UpdateTopProfileFromNeeded(current, needed, canChangeProfileNodes, recreateAll);

                // T-join splits flagged as having a gap are left out. The rest, together with the
                // plate splits, are worked out on the current model.
                SplitPlateUtilities.CalculateSplits(_frameHost.Document, current,
                    _neededTJoinSplits.FindAll(x => !x.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap)),
                    _neededTopBottomPlateSplits, 0, 0, _frame, _studType);

                var sync = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);
                // Left and right groups are synced independently, and a null group on either model
                // is passed as null.
                sync.Sync(current.LeftSegmentGroup?.Segments, needed.LeftSegmentGroup?.Segments);
                sync.Sync(current.RightSegmentGroup?.Segments, needed.RightSegmentGroup?.Segments);

                // Miter planes are filled after the sync, so they are based on the final segments
                // of both groups.
                new TopPlateEndPointsMiter(_frame, _frameHost.Document).FillPlanes(current.LeftSegmentGroup, current.RightSegmentGroup, _studType);

                // The static UpdatingLeft flag is true only while left segments are updated. The
                // finally resets it even after an exception.
                FramingUpdater.UpdatingLeft = true;
                UpdateSegments(current.LeftSegmentGroup?.Segments, isFinalRoundOfUpdate);
                FramingUpdater.UpdatingLeft = false;
                UpdateSegments(current.RightSegmentGroup?.Segments, isFinalRoundOfUpdate);
            }
            catch
            {
                // ignored
            }
            finally
            {
                FramingUpdater.UpdatingLeft = false;
            }
        }

        /// <summary>
        /// Inner offsets are always applied; miters, slope triangles and frame end offsets only
        /// with addStartEndOffset. Shortening to the side runs last.
        /// </summary>
        public void ApplyOffsets(TopProfileModel needed, bool addStartEndOffset, bool rotateBySlope)
        {
            // One try covers every step, so an exception in one step skips all the remaining ones,
            // including shortening to the side.
            try
            {
                TopProfileModelUtils.UpdateTopBottomInnerOffset(needed, _frameManager, _frameHost.Fv.LeftToRight);
                if (addStartEndOffset)
                {
                    var normal = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    // Miters are filled for both groups as top miters (bottom: false), with the
                    // top corner ridge setting and the wall tool miter settings.
                    MitterByParameters.FillMiterByParameterValues(normal, _frame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges(),
                        0, _setMostLeftandRightFlangeCallback, _frame, rotateBySlope,
                        needed.LeftSegmentGroup?.Segments, needed.RightSegmentGroup?.Segments, bottom: false,
                        mitterPlates: _frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value,
                        applyMitterOffToWallToolMitterTopBottomPlates: _frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
                    // The slope triangle is set at the frame's first and last side segments, using
                    // both the needed top model and the needed bottom model.
                    WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.First(), _frame, needed,
                        _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameHost.Document);
                    WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.Last(), _frame, needed,
                        _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameHost.Document);
                    ApplyFrameEndsOffset(needed.LeftSegmentGroup, needed.RightSegmentGroup);
                }
                ShorthenToSide(needed);
            }
            catch
            {
                //
            }
        }

        public void ShorthenToSide(TopProfileModel needed)
        {
            if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
            {
                WallFramingManager.ShortehnTopToSide(_frameHost.Document, _frameManager.FrameHostProfile, needed,
                    _frameManager.NeededBottomProfileModel, _frame, _frameManager);
            }
        }

        /// <summary>Moves the first and last top segments (and their uncut twins) by the frame ends' offsets; a segment cut by a corner opening keeps its end.</summary>
        private void ApplyFrameEndsOffset(LeftProfileSegmentGroup<TopProfileSegment> left, RightProfileSegmentGroup<TopProfileSegment> right)
        {
            // The count spans both groups. If either group or its list is null, the sum is null
            // and single is false. For example, one left segment and no right segments make single
            // true, so only the left pass runs, and it also moves the external edge.
            bool single = left?.Segments?.Count + right?.Segments?.Count == 1;
            _frameManager.GetFrameStartEndPointSimple(_frame, _frame.CommonWallFrameInfo.FrameV.LeftToRight, out var start, out var end);
            ApplyFrameEndOffset(left, right, FrameSide.Left, start, single);
            if (!single)
            {
                ApplyFrameEndOffset(left, right, FrameSide.Right, end, false);
            }
        }

        private void ApplyFrameEndOffset(LeftProfileSegmentGroup<TopProfileSegment> left, RightProfileSegmentGroup<TopProfileSegment> right,
            FrameSide side, Autodesk.Revit.DB.XYZ point, bool alsoOnExternalEdge)
        {
            try
            {
                var plane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.LeftToRight, point);
                // The segment closest to the frame end plane is the one moved. Anything that is
                // not a TopProfileSegment ends the step.
                if (!(ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) is TopProfileSegment segment))
                {
                    return;
                }
                bool cut = side == FrameSide.Left
                    ? CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment)
                    : CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment);
                if (cut)
                {
                    return;
                }
                // Left moves along start-to-end and right along end-to-start, so the two ends use
                // opposite directions.
                var direction = side == FrameSide.Left
                    ? _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()
                    : _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                CommonPlateUtils.ApplyFrameEndsOffset(segment, segment.ProfileCurve.GetCurve(), side, plane, alsoOnExternalEdge,
                    direction, _frameHost.Fv.LeftToRight, _frame);
                // The uncut twin gets the same plane, side and direction, so both stay aligned.
                if (segment.UnCutSegment != null)
                {
                    CommonPlateUtils.ApplyFrameEndsOffset(segment.UnCutSegment, segment.UnCutSegment.ProfileCurve.GetCurve(), side, plane,
                        alsoOnExternalEdge, direction, _frameHost.Fv.LeftToRight, _frame);
                }
            }
            catch
            {
                //
            }
        }

        private void UpdateSegments(List<TopProfileSegment> segments, bool isFinalRoundOfUpdate)
        {
            if (segments == null)
            {
                return;
            }
            foreach (TopProfileSegment segment in segments.Where(x => x != null))
            {
                try
                {
                    // Valid segments get their beams from the updater for the current stud type,
                    // and invalid ones lose all their beams. A failure on one segment does not
                    // stop the rest.
                    if (FullTopBottomProfileUpdaterBase.TopProfileIsValid(segment, _frame.CommonWallFrameInfo.FrameV.BottomToTop,
                            _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges()))
                    {
                        TopPlateUpdater.GetUpdater(_frameManager, _studType).Update(segment);
                    }
                    else
                    {
                        segment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
                    }
                }
                catch
                {
                    //
                }
            }
        }

        /// <summary>The width that the top cover takes at the frame's sides.</summary>
        public double GetTopCoverSideWidth()
        {
            // Read from the side data built by the constructor or by the latest Update.
            return _profileSideData.SideWidth;
        }
    }
}
