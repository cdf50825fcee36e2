/*
 * Rebuilds the top or top-cover plate beams of one wall profile segment from its custom connection
 * block, and works out the insert lines used for top plates. TopPlateUpdater takes the block for
 * the segment and sizes the segment's framing-beam slots to the block's beam count. It asks a
 * CustomJoinAnalyzer for one placement item per row, then shifts the segment curve by each item's
 * translation. Each row then goes to an unsplit or split path, which moves or creates the beams
 * and writes their parameters. TopProfileInsertLineCalculator offsets the profile curve downward
 * by the frame's top offset, optionally further to a connectable beam centre, and measures block
 * height and flange.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Definition;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Holds per-frame context and is used by repeated calls to Update, one segment at a time;
    /// Update must run first because it sets the connection block that the placement analysis
    /// reads.
    /// </summary>
    public class TopPlateUpdater
    {
        /// <summary>
        /// Set at the start of each Update call from the segment's plate setting, then read by
        /// GetItemsToPlaceV2WithRotateBySlope. It is therefore only meaningful during that call.
        /// </summary>
        private ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase _customConnection;
        private readonly Autodesk.Revit.DB.Document _doc;
        private readonly ZenveFen.GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        private readonly ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Decides whether the segment gets plates at all; when false, Update removes every beam on
        /// the segment.
        /// </summary>
        private readonly Predicate<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment> _isSegmentValidToCreate;
        /// <summary>
        /// Checked per beam or split piece against its insert curve; a rejected piece has all its
        /// elements removed instead of being placed.
        /// </summary>
        private readonly Func<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam, Autodesk.Revit.DB.Curve, bool> _isSegmentAllowedToCreate;
        private bool _isFinalRoundOfUpdate;
        private readonly ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType _studType;

        /// <summary>
        /// All state derives from the manager's frame and host. The limits object is built once
        /// here, so the limit settings are those in force when the updater is made.
        /// </summary>
        private TopPlateUpdater(WallFramingManager frameManager, ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType studType)
        {
            _studType = studType;
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _doc = _frameManager.FrameHost.Document;
            _fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            // The lambda reads _fv and _frame when called, not when built, and it passes the
            // frame's top-corner ridge setting to the profile check.
            _isSegmentValidToCreate = seg => FullTopBottomProfileUpdaterBase.TopProfileIsValid(seg, _fv.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges());
            _isSegmentAllowedToCreate = HorizontalVerticalPlateLimits.Create(_frame, studType).IsSegmentAllowed;
        }

        public static TopPlateUpdater GetUpdater(WallFramingManager frameManager, StudType studType)
        {
            return new TopPlateUpdater(frameManager, studType);
        }

        /// <summary>
        /// Any exception anywhere in the update is caught and dropped, so a failure leaves the
        /// segment partly updated with no signal to the caller; a null segment returns at once.
        /// </summary>
        public void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null) return;
                _customConnection = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, _studType)?.Block;
                // Grows the segment's beam list to the block's total beam count by adding empty
                // framing beams, so the row indices used below address existing slots.
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(),
                    _doc, (seg, index) => { seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc); });

                if (_isSegmentValidToCreate(segment))
                {
                    var itemsToPlaceWithTranslation = GetItemsToPlaceV2WithRotateBySlope(segment, out Autodesk.Revit.DB.XYZ offsetTranslation);

                    // Both arguments read this counter in one call; C# evaluates them left to
                    // right, so the first item gets beamIndex 0 and rowNumber 1, the second 1 and
                    // 2.
                    int innerAndMiddleRowIndex = 0;
                    var topPlateCurve = segment.ProfileCurve.GetCurve();
                    // Adjusts the segment for wall side offsets before the curve is copied per
                    // row.
                    FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, topPlateCurve, _fv.LeftToRight, false, false);
                    foreach (var item in itemsToPlaceWithTranslation)
                    {
                        // Each row's curve is the segment curve moved down by the applied top
                        // offset plus the item's own offsets along the analyzer's X and Y axes.
                        var insertCurve = topPlateCurve.CreateTransformed(Autodesk.Revit.DB.Transform.CreateTranslation(offsetTranslation + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
                        // The translated copy is re-extended to the segment's bounding planes,
                        // since a shift can leave its ends short of or past them.
                        insertCurve = ProfileInsertLineCalculator.LengthenToPlanes(insertCurve, segment);
                        UpdateCustomInner(segment, insertCurve, innerAndMiddleRowIndex++, innerAndMiddleRowIndex, item);
                    }
                }
                else
                {
                    // Invalid segments keep no plates: existing beams are deleted so stale ones do
                    // not remain.
                    segment.ProfileCurve.RemoveAllBeams(_doc);
                }
            }
            catch
            {
                //swallow exceptions
            }
        }

        /// <summary>
        /// Builds the local axes at the segment start and runs the block analysis there. It returns
        /// one item per row, and through offsetTranslation the downward shift that Update applies
        /// to the curve too.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemsToPlaceV2WithRotateBySlope(ProfileSegment segment, out Autodesk.Revit.DB.XYZ offsetTranslation)
        {
            var originalInsertPoint = segment.ProfileCurve.GetStartPoint();
            // The default X axis lies across the plate, perpendicular to both the segment
            // direction and the frame normal.
            var xAxis = segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal);

            //Note the Wall Side Offset value should not impact the side offset, since the plate is applied to the set profile which accounts for the wall layer offset
            var offset = GetOffset(segment);

            Func<double, double> recalculateDistanceByTopRotateBySlopeSettings = distance =>
            {
                return BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(
                    TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, segment), _fv,
                    segment, distance);
            };           

            // The applied offset depends on whether the top plate rotates by slope; the result is
            // used both for the insert point and for offsetTranslation.
            var offsetRemovingWallSideOffset = WallFramingManager.GetTopPlateAppliedOffset(segment, offset, TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, segment));
            // When plates follow the host face, X becomes the face normal and item distances are
            // used unchanged instead of being recalculated for slope.
            if (PlateShouldRotateBySegmentsFace(segment, _frame))
            {
                xAxis = segment.CurveFacePlane.Plane.Normal;
                recalculateDistanceByTopRotateBySlopeSettings = (distance) =>
                {
                    return distance;
                };
            }

            // A top cover sits on the opposite face, so its rows are laid out in the reversed X
            // direction.
            if (_studType == Mark.StudType.TopCover)
            {
                xAxis = xAxis.Negate();
            }
            // Negated BottomToTop points down, so a positive offset moves the plate below the
            // profile line.
            offsetTranslation = _fv.BottomToTop.Negate() * offsetRemovingWallSideOffset;
            originalInsertPoint = originalInsertPoint + offsetTranslation;            

            Func<double, double> convertDistanceInSrcVectorToDistanceInDestVector = null;
            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> symbolHeightRecalculator = null;
            var yAxis = _fv.Normal;
            // Rafters get a Y axis rotated about LeftToRight by the roof slope. Non-rotated top
            // plates use world Z and also resize symbol heights. Otherwise Y stays the frame
            // normal and both converters stay null.
            if (!segment.RoofSlope.IsZero()) //rafter
            {
                yAxis = Autodesk.Revit.DB.Transform.CreateRotation(_fv.LeftToRight, segment.RoofSlope).OfVector(yAxis);
                convertDistanceInSrcVectorToDistanceInDestVector = (distance) =>
                    {
                        // Maps a distance measured along the frame normal to the length along the
                        // rotated Y axis that covers the same offset.
                        return ZenveFen.Geometry.PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distance, _fv.Normal, yAxis);
                    };
            }
            else if (!TotalFrameExtensionMethods.IsTopRotateBySlope(_frameManager.Frame, segment))
            {
                yAxis = Autodesk.Revit.DB.XYZ.BasisZ;
                convertDistanceInSrcVectorToDistanceInDestVector = (distanceInYAxis) =>
                {
                    return ZenveFen.Geometry.PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                };
                symbolHeightRecalculator = CustomBlockRotateBySlope.YPlaceByZ(xAxis, yAxis);
            }

            // The analyzer receives the block set in Update plus the two distance adjusters.
            // Either adjuster may be the identity or null depending on the branch taken above.
            var analyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, recalculateDistanceByTopRotateBySlopeSettings,
                convertDistanceInSrcVectorToDistanceInDestVector);

            analyzer.SetYAxisSymbolSizeRecalculator(symbolHeightRecalculator);
            var itemsToPlace = analyzer.AnalyzeEnd(originalInsertPoint, xAxis, yAxis,-1);
            return itemsToPlace;
        }

        /// <summary>
        /// True only when layers are framed from the current layer profile, the segment has a face
        /// plane normal, the top plate is allowed to follow the host face, and the global state
        /// reports floor or roof. The null-conditional chain lets a null segment return false.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile
                && segment?.CurveFacePlane?.Plane?.Normal != null
                && frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace.AllowTopPlate())
            {
                return GLOBAL_STATE.IsFloorRoof();
            }

            return false;
        }

        /// <summary>
        /// A slot with splits goes to the split path; everything else, including an index beyond
        /// the list, goes to the unsplit path.
        /// </summary>
        private void UpdateCustomInner(ProfileSegment segment, Autodesk.Revit.DB.Curve insertCurve, int beamIndex, int rowNumber,CustomJoinItemAnalyzed item)
        {
            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() == true)
                {
                    UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
                    return;
                }
            }

            UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
        }

        /// <summary>
        /// Moves or creates the single beam of one row slot, then writes its parameters; failures
        /// are swallowed per row, so later rows still run.
        /// </summary>
        private void UpdateUnSplitCustomInner(ProfileSegment segment, Autodesk.Revit.DB.Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item)
        {
            try
            {
                var fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex];
                var beam = fb.GetBeam(_doc) as Autodesk.Revit.DB.FamilyInstance;

                // Locked beams are left exactly as they are, including location and parameters.
                if (BeamCreator.IsBeamLocked(beam)) return;

                if (!_isSegmentAllowedToCreate(fb, insertCurve))
                {
                    fb.RemoveAll(_doc);
                    return;
                }

                // An existing beam is reused by moving it to the new curve and symbol, which keeps
                // the element rather than recreating it.
                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                    fb.Tag = "Row" + (rowNumber + 1);
                }
                else
                {
                    // A new beam replaces the slot's framing beam object outright; any data on the
                    // old slot object is dropped.
                    beam = CreateBeam(insertCurve, item.Symbol.Symbol);
                    var fb1 = new FramingBeam(beam) { Tag = "Row" + (rowNumber + 1) };



                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = fb1;
                }

                // Passing false means the join item's build-in-place settings are always written
                // on this path.
                UpdateParameters(segment,insertCurve,item,beam, false);
            }
            catch
            {
                //swallow exceptions
            }
        }

        /// <summary>
        /// Replaces a split row: the whole unsplit beam is deleted, then each recorded piece is
        /// fitted to its share of the row curve. Each piece is then moved, created or removed on
        /// its own.
        /// </summary>
        private void UpdateSplitCustomInner(ProfileSegment unSplitSegment, Autodesk.Revit.DB.Curve unSplitInsertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item)
        {
            try
            {
                var unSplitSegmentFramingBeam = unSplitSegment;
                // The parent beam is removed first so it does not overlap the pieces that replace
                // it.
                var unSplitBeam = unSplitSegmentFramingBeam.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(_doc);
                if (unSplitBeam != null)
                {
                    ElementUtils.DocumentUtils.DeleteElement(unSplitBeam);
                }

                foreach (var splittedBeam in unSplitSegmentFramingBeam.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
                {
                    var beam = splittedBeam.GetBeam(_doc) as Autodesk.Revit.DB.FamilyInstance;
                    // Captured before the init calls below so SetSplitParameters receives the
                    // piece's split state as it was on entry.
                    var hadStart = splittedBeam.HasStartSplitInfo();
                    var hadEnd = splittedBeam.HasEndSplitInfo();

                    var splitInsertCurve = unSplitInsertCurve;

                    // Cuts the piece's portion out of the full row curve using the piece's split
                    // data and the frame vectors.
                    splitInsertCurve = PlateSplitUpdater.GetSplitInsertCurve(splitInsertCurve, splittedBeam, _fv);

                    bool isLockedNewKey;
                    // A true result means the piece's position is already fixed, so it is skipped
                    // entirely.
                    var isAlreadySet = FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splittedBeam, beam, null, false, out isLockedNewKey);
                    if (isAlreadySet) continue;
                    if (!_isSegmentAllowedToCreate(splittedBeam, splitInsertCurve))
                    {
                        splittedBeam.RemoveAll(_doc);
                        continue;
                    }
                    if (beam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, splitInsertCurve, item.Symbol.Symbol, unSplitSegmentFramingBeam.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                        unSplitSegmentFramingBeam.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                    }
                    else
                    {
                        beam = CreateBeam(splitInsertCurve, item.Symbol.Symbol);
                        splittedBeam.Tag = "Row" + (rowNumber + 1);
                        splittedBeam.Initalize(beam);
                        // A newly created piece is initialised with its beam before its split
                        // segment exists; the call below runs again with the split segment.
                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splittedBeam, beam, null, false, out isLockedNewKey);
                    }

                    // Slope is taken from the piece's own curve direction, which can differ from
                    // the full row's curve on a bent profile.
                    var slope = BeamCreator.GetSlope(ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(splitInsertCurve), _fv, TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, unSplitSegment));
                    var splitSegment = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve, splitInsertCurve, splittedBeam, unSplitSegment, slope, null);
                    // The split segment is given the parent's roof slope, which UpdateParameters
                    // reads through SetAttachedRoofSlope.
                    splitSegment.RoofSlope = unSplitSegment.RoofSlope;
                    // Called again with the split segment; its out flag tells UpdateParameters
                    // whether build-in-place settings are already set and must not be written
                    // again.
                    FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splittedBeam, beam, splitSegment, true, out isLockedNewKey);

                    UpdateParameters(splitSegment, splitInsertCurve, item, beam, isLockedNewKey);
                    if (_isFinalRoundOfUpdate)
                    {
                        PlateUpdateMiscUtils.SetLeftRightParameter(beam, unSplitSegment, unSplitInsertCurve, splittedBeam);
                    }

                    // Regeneration applies the pending changes to the model before the gap and
                    // split parameters are set on the piece.
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(beam, splittedBeam);
                    FullTopBottomProfileUpdaterBase.SetSplitParameters(beam, slope, hadStart, hadEnd);
                }
            }
            catch
            {
                //swallow exceptions
            }
        }

        /// <summary>
        /// Writes every plate parameter in a fixed order. Row, rotation and common parameters come
        /// before rotation, angle, roof slope and mitre, and the row is written again at the end.
        /// An exception stops the remaining writes for that beam only.
        /// </summary>
        private void UpdateParameters(ProfileSegment segment, Autodesk.Revit.DB.Curve insertCurve, CustomJoinItemAnalyzed item, Autodesk.Revit.DB.FamilyInstance beam, bool buildInPlaceParameterAlreadyIsSet) 
        {
            // Fixed to true, so the plate and angle setters get false and RotateTopBottomPlate
            // gets true.
            var side = true;
            if (beam != null)
            {
                try
                {
                    var defaultFrameInfo = _frame.GetDefaultFrameInfo();
                    BeamCreator.SetTopBottomPlate(beam, !side, _frame, segment);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                    
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());
                    BeamRotator.RotateTopBottomPlate(_frameManager, item.Item.JoinItemDefinition, beam, _frame.GetCreateBeamData(), _fv, side);
                    // The angle comes from the insert curve's own direction, using the same
                    // rotate-by-slope rule as the placement.
                    BeamCreator.SetAngle(beam, BeamCreator.GetSlope(ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(insertCurve), _fv, TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, segment)), !side);
                    BeamCreator.SetAttachedRoofSlope(beam, segment, _frame);
                    BeamCreator.MitterByParameter(beam, item, segment, _frame, defaultFrameInfo.RidgeSettings.IsTopCornerRidges(), false);
                    
                    // Analytical extensions come from the segment's stored lengths and are written
                    // only when the global setting is on.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
                    }

                    if (_isFinalRoundOfUpdate)
                    {
                        PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment, null, null);
                    }

                    // Skipped when the split path reports the build-in-place parameter is already
                    // set.
                    if (!buildInPlaceParameterAlreadyIsSet)
                    {
                        item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);
                    }

                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns null when creation throws; the manager supplies host id, document, level and the
        /// join setting.
        /// </summary>
        private Autodesk.Revit.DB.FamilyInstance CreateBeam(Autodesk.Revit.DB.Curve insertCurve, Autodesk.Revit.DB.FamilySymbol symbol)
        {
            try
            {
                var beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, symbol, _frameManager.FrameHostLevel, insertCurve, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false);

                return beam;
            }
            catch
            {
                //swallow exceptions
            }

            return null;
        }

        /// <summary>
        /// The raw top offset from the frame. Callers pass it through GetTopPlateAppliedOffset
        /// before use.
        /// </summary>
        protected virtual double GetOffset(ProfileSegment segment)
        {
            return _frame.GetTopOffset(true);
        }
    }

    /// <summary>
    /// Computes where a top plate's insert line lies below the profile, and block dimensions
    /// measured from a segment's top-stud plate setting.
    /// </summary>
    public class TopProfileInsertLineCalculator
    {
        private ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameVectors _fv;
        private Func<string,ProfileNode> _bottomNodeSearch;

        private readonly ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane _profilePlane;
        private readonly ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame _frame;
        private readonly double _offset;
        private readonly WallFramingManager _frameManager;

        public TopProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _profilePlane = frameManager.FrameHostProfile.ProfilePlane;
            // The top offset is read once here, so changes to frame settings after construction
            // are not seen.
            _offset = _frame.GetTopOffset(true);
            _fv = frameManager.FrameHost.Fv;
        }

        /// <summary>
        /// Arcs are pushed down by the applied offset as whole curves. Lines are rebuilt from one
        /// end at the segment's stored length, projected onto the profile plane, shifted down,
        /// optionally lowered to a connectable beam centre, then extended to the segment planes.
        /// </summary>
        public Autodesk.Revit.DB.Curve GetTopInsertCurve(ProfileSegment segment, PlateInsertLineType insertLineType)
        {
            var alignPlaneVector = _profilePlane.BottomToTop.Negate();
            var offset = WallFramingManager.GetTopPlateAppliedOffset(segment, _offset, TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, segment));
            if (segment.ProfileCurve.GetCurve() is Autodesk.Revit.DB.Arc)
            {
                return segment.ProfileCurve.GetCurvePushed(alignPlaneVector, offset);
            }

            Autodesk.Revit.DB.XYZ sRaw;
            Autodesk.Revit.DB.XYZ eRaw;
            // Left segments are anchored at the start point and run forward by Length. Right
            // segments are anchored at the end and run backward, so the anchored end keeps its
            // position.
            if (segment.Side == Frame.FrameSide.Left)
            {
                sRaw = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                eRaw = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() + ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(segment.ProfileCurve.GetLine()) * segment.Length);
            }
            else
            {
                eRaw = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
                sRaw = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() + ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(segment.ProfileCurve.GetLine()).Negate() * segment.Length);
            }

            // Both ends move by the same downward vector, so direction and length are kept.
            sRaw = sRaw + (alignPlaneVector * offset);
            eRaw = eRaw + (alignPlaneVector * offset);
            Autodesk.Revit.DB.Line insertLine;
            // Lowers the line from the plate face to the midpoint of the last connectable beam in
            // the top-stud block.
            if (insertLineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                var originalB = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame, _frameManager.FrameHost.Document, PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, StudType.TopStud)?.Block);
                var b = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(TotalFrameExtensionMethods.IsTopRotateBySlope(_frame, segment), _fv, segment, originalB);
                var slope = segment.Pitch;
                // Dividing by the cosine of the pitch turns a perpendicular depth into a vertical
                // drop; for example b = 0.1 at 60 degrees pitch gives 0.1 / 0.5 = 0.2.
                var distanceToGoInYAxisToSquare = b / slope.SafeCos();
                sRaw = sRaw + alignPlaneVector * distanceToGoInYAxisToSquare;
                eRaw = eRaw + alignPlaneVector * distanceToGoInYAxisToSquare;
            }

            insertLine = ZenveFen.Geometry.LineUtils.NewLineBound(sRaw, eRaw);
            // Extension to the segment planes happens after all offsets, so the ends meet the
            // planes at the final height.
            insertLine = ProfileInsertLineCalculator.LengthenToPlanes(insertLine, segment) as Autodesk.Revit.DB.Line;
            return insertLine;
        }

        /// <summary>
        /// Measures the top-stud block for the current layer width in world X/Y axes. Any failure,
        /// including a segment with no plate setting, returns 0.
        /// </summary>
        public static double GetBlockHeight(TotalFrame frame, Autodesk.Revit.DB.Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated = true)
        {
            try
            {
                var customBlock = PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame, StudType.TopStud)?.Block;
                var analyzer = new ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.CustomJoinDimensionAnalyzer(customBlock, frame.GetCurrentLayerWidth(), doc);
                var dimension = analyzer.GetCustomDimension(Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY, false);
                return dimension;
            }
            catch
            {
                //swallow exceptions
            }

            return 0;
        }

        /// <summary>
        /// Unlike GetBlockHeight, a segment without a plate setting is not caught here, so the
        /// exception reaches the caller.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Autodesk.Revit.DB.Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated = true)
        {
            var customBlock = PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame, StudType.TopStud).Block;
            return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, customBlock);
        }
    }
}
