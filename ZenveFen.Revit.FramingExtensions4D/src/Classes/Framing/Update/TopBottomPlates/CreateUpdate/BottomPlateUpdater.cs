/*
 * Creates, repositions or removes the framed bottom-plate beams for one wall profile segment, one
 * beam per item of the segment's custom connection block. Update looks up that block, sizes the
 * segment's beam list, and asks GetItemToPlace for the analyzed items and the vertical offset they
 * share. Each item then gets an insert curve and goes through UpdateCustomInner, which branches to
 * a split or an unsplit path. Both paths skip locked beams, remove beams the plate limits forbid,
 * and hand opening-uncut rows to the segment's uncut subsegment. Otherwise they move or create the
 * Revit instance, and UpdateParameters writes its parameters, rotation and facing flip.
 * _customConnection is reset in each Update call and read by GetItemToPlace, so GetItemToPlace
 * relies on Update having set it first.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Definition;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Subclasses use the protected constructor to pass an opening id or the sill flag, and can
    /// override GetOffset and UpdateParametersSpecificToBottomPlateOnly; GetUpdater builds the
    /// plain bottom-plate form.
    /// </summary>
    public class BottomPlateUpdater
    {        
        /// <summary>
        /// Block of the plate setting found for the segment in the current Update call; replaced on
        /// every call and read by GetItemToPlace.
        /// </summary>
        protected CustomConnectionBase _customConnection;
        protected readonly Document _document;
        protected readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        protected readonly TotalFrame _frame;
        protected readonly WallFramingManager _frameManager;
        /// <summary>
        /// Accepts a segment when TopProfileIsValid passes for it with the bottom-to-top vector and
        /// the bottom-corner ridge setting; Update removes every beam of a segment it rejects.
        /// </summary>
        protected readonly Predicate<ProfileSegment> _isSegmentValidToCreate;        
        /// <summary>
        /// Per-beam check from the horizontal/vertical plate limits of this stud type; a beam whose
        /// insert curve fails it has all its instances removed through RemoveAll.
        /// </summary>
        protected Func<FramingBeam, Curve, bool> _isSegmentAllowedToCreate;
        protected UncutPlatesThroughOpeningSettings _uncutPlatesThroughOpeningSettings;
        /// <summary>
        /// Gates the SetLeftRightParameter calls in the split path and in
        /// UpdateParametersSpecificToBottomPlateOnly.
        /// </summary>
        bool _isFinalRoundOfUpdate;

        readonly StudType _studType;
        /// <summary>
        /// When true, UpdateParameters inverts Rotate180 of the item's join definition only around
        /// the BeamRotator call.
        /// </summary>
        bool _isSill;
        /// <summary>
        /// Passed to BeamCreator.CreateBeam for every new beam; empty unless a subclass supplies
        /// it.
        /// </summary>
        string _openingUid;

        protected BottomPlateUpdater(WallFramingManager frameManager, StudType studType, string openingUid = "", bool isSill = false)
        {
            _openingUid = openingUid;
            _isSill = isSill;
            _studType = studType;
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _document = _frameManager.FrameHost.Document;
            _fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            _isSegmentValidToCreate = seg => FullTopBottomProfileUpdaterBase.TopProfileIsValid(seg, _fv.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges());

            _isSegmentAllowedToCreate = HorizontalVerticalPlateLimits.Create(_frame, studType).IsSegmentAllowed;
            _uncutPlatesThroughOpeningSettings = new UncutPlatesThroughOpeningSettings(_frame, studType);
        }

        /// <summary>
        /// Builds the plain form: no opening id and not a sill.
        /// </summary>
        public static BottomPlateUpdater GetUpdater(WallFramingManager frameManager,StudType studType)
        {
            return new BottomPlateUpdater(frameManager, studType);
        }

        /// <summary>
        /// Update the cut plate as well as all open subplates that this cut plate also applies to.
        /// </summary>
        /// <param name="segment">The (un-cut) profile segment to client.</param>        
        public void Update(ProfileSegment segment)
        {
            try
            {
                // A null segment leaves everything untouched; any exception below is swallowed by
                // the empty catch, so a failed segment stays as far as the update got.
                if (segment == null) return;

                // A segment without a plate setting yields a null block here; the Definition
                // access on the next line then throws and the outer catch ends the update.
                _customConnection = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, _studType)?.Block;
                // Prepares the segment's beam list for the block's total beam count; the callback
                // adds empty framing beams, so later steps can index the list by beamIndex.
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), _document, (seg, index) => seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_document));


                if (_isSegmentValidToCreate(segment))
                {
                    // X distance to move to go from point origin to an point origin on the correct plane.
                    XYZ offsetTranslation;
                    var itemsToPlace = GetItemToPlace(segment, out offsetTranslation);

                    // Create each beam.
                    var beamIndex = 0;
                    // beamIndex is post-incremented and rowNumber pre-incremented, so the first
                    // item uses slot 0 with rowNumber 1, and the tag written later is "Row" +
                    // (rowNumber + 1), that is "Row2".
                    var rowNumber = 0;

                    Curve curve = segment.ProfileCurve.GetCurve();
                    // The same call follows GetCurve in the three-argument
                    // GetInsertCurveFromUnOffsetProfile, which builds curves for uncut
                    // subsegments, so both routes start from a curve prepared the same way.
                    FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, curve, _fv.LeftToRight, false, false);
                    
                    foreach (var item in itemsToPlace)
                    {
                        var insertCurve = GetInsertCurveFromUnOffsetProfile(segment, curve , offsetTranslation, item );
                        UpdateCustomInner(segment, insertCurve, beamIndex++, ++rowNumber, item, offsetTranslation );
                    }     
                }
                else
                {
                    // An invalid segment keeps no beams at all.
                    segment.ProfileCurve.RemoveAllBeams(_document);
                }                                
            }
            catch { }
        }
                
        /// <summary>
        /// Builds the placement frame for the block and lets CustomJoinAnalyzer turn the block into
        /// items. The origin is the profile start point raised along BottomToTop by the applied
        /// bottom offset, and that raise is returned as offsetTranslation so insert curves get the
        /// same shift. Example: with BottomToTop (0,0,1) and an applied offset of 0.5, the origin
        /// moves up by 0.5 and offsetTranslation is (0,0,0.5).
        /// </summary>
        List<CustomJoinItemAnalyzed> GetItemToPlace(ProfileSegment segment, out XYZ offsetTranslation)
        {
            XYZ pointOrigin = segment.ProfileCurve.GetStartPoint();
            // Default normal: the negated cross product of the profile direction and the frame
            // normal, so it is perpendicular to both.
            XYZ normal = segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
            Func<double, double> recalculateBIfNotRotateBySlope = distance => BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment), _fv, segment.ProfileCurve.GetVector(), distance);

            // When the plate follows the host face, the face plane normal replaces the default
            // normal, and distances pass through unchanged instead of being recalculated for
            // slope.
            if (PlateShouldRotateBySegmentsFace(segment, _frame))
            {
                normal = segment.CurveFacePlane.Plane.Normal;
                recalculateBIfNotRotateBySlope = distance => distance;
            }

            var offset = GetOffset(segment);
            var offsetAppliedToX = WallFramingManager.GetBottomPlateAppliedOffset(segment, offset, _frame.IsBottomRotateBySlope(segment));

            // Applied after the face-normal choice, so a BottomPad's normal is reversed in either
            // case.
            if (_studType == StudType.BottomPad) normal = normal.Negate();


            offsetTranslation = _fv.BottomToTop * offsetAppliedToX;
            pointOrigin = pointOrigin + offsetTranslation;
           

            var yAxis = _fv.Normal;
            
            Func<double, double> recalculateYAxisSize = null;
            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> rotateYAxisSizeIfNecessary = null;
            // Without slope rotation the Y axis is vertical, and Y sizes measured along the frame
            // normal are converted to sizes along BasisZ. With slope rotation both recalculators
            // stay null and the Y axis is the frame normal.
            if (!_frameManager.Frame.IsBottomRotateBySlope(segment))
            {
                yAxis = XYZ.BasisZ;
                recalculateYAxisSize = distanceInYAxis => distanceInYAxis.ConvertDistanceInSrcVectorToDistanceInDestVector(_frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                rotateYAxisSizeIfNecessary = CustomBlockRotateBySlope.YPlaceByZ(normal, yAxis);                
            }


            var analyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, recalculateBIfNotRotateBySlope, recalculateYAxisSize);
            analyzer.SetYAxisSymbolSizeRecalculator(rotateYAxisSizeIfNecessary);

            // Every returned item shares this origin, normal and Y axis; each item carries its own
            // translations, which GetInsertCurveFromUnOffsetProfile adds.
            var itemsToPlace = analyzer.AnalyzeEnd(pointOrigin, normal, yAxis, -1);
            return itemsToPlace;
        }


        /// <summary>
        /// True only when all four hold: layers follow the current layer profile, the segment has a
        /// face plane normal (a null segment or plane gives false), host-face rotation is allowed
        /// for bottom plates, and the global state reports floor/roof.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
                if (segment?.CurveFacePlane?.Plane?.Normal != null)
                    if (frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace.AllowBottomPlate())
                        return GLOBAL_STATE.IsFloorRoof();

            return false;
        }


        /// <summary>
        /// Update a single instance of a custom connection
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="insertCurve"></param>
        /// <param name="item"></param>
        /// <param name="offsetTranslation"></param>
        protected void UpdateCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            // Takes the split path only when the slot exists and its beam reports splits. A null
            // segment, curve, manager or beam makes the lifted comparison false and picks the
            // unsplit path.
            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex
            && segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() == true)
            {
                UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
            }
            else
            {
                UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
            }
        }

        private void UpdateUnSplitCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            try
            {                
                var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex];
                var beamElement = beam.GetBeam(_document) as FamilyInstance;
                if (BeamCreator.IsBeamLocked(beamElement)) return; //If beam is locked don't pass onto next. Other methods wont pass on the results to the next definition.
                // A curve the plate limits forbid removes this beam's instances and skips the rest
                // of the update for the slot.
                if (!_isSegmentAllowedToCreate(beam, insertCurve))
                {
                    beam.RemoveAll(_document);
                    return;
                }

                // A row cut through by an opening plate loses its own instance. When the segment
                // places an uncut segment, the same item, slot and row are rerun on UnCutSegment,
                // with a curve built from that segment's own profile.
                if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, segment))
                {
                    beamElement.DeleteElement();
                    if (segment.PlaceUncutSegment)
                    {
                        _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(segment, _document);
                        var insertCurveZeroCore = GetInsertCurveFromUnOffsetProfile(segment.UnCutSegment, offsetTranslation, item);
                        UpdateCustomInner(segment.UnCutSegment, insertCurveZeroCore, beamIndex, rowNumber, item, offsetTranslation);
                    }

                    return;
                }
                // For a row that is not uncut, any uncut subplate left in this slot is removed.
                _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(segment, beamIndex, _document);

                if (beamElement != null)
                {
                    // An existing instance is moved onto the new curve and symbol rather than
                    // recreated.
                    UtilsWallPlus.AssignLocationCurve(beamElement, insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);

                    beam.Tag = "Row" + (rowNumber + 1).ToString();
                }
                else
                {

                    // CreateBeam returns null on failure; UpdateParameters then skips the null
                    // instance.
                    beamElement = CreateBeam(insertCurve, item.Symbol.Symbol);

                    var frameBeam = new FramingBeam(beamElement, "") { Tag = "Row" + (rowNumber + 1).ToString() };
                    // The new FramingBeam replaces whatever was in the slot.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = frameBeam;
                }

                UpdateParameters(segment, insertCurve, item, beamElement, false);
            }
            catch { }
        }

        /// <summary>
        /// Update a single instance of a split custom connection
        /// </summary>
        /// <param name="unSplitSegment"></param>
        /// <param name="unSplitInsertCurve"></param>
        /// <param name="item"></param>
        /// <param name="offsetTranslation"></param>
        private void UpdateSplitCustomInner(ProfileSegment unSplitSegment, Curve unSplitInsertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            try
            {
                ProfileSegment segment = unSplitSegment;
                
                // The unsplit parent instance is deleted, since the split pieces take its place.
                var existingBeamElement = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(_document);
                if (existingBeamElement != null) existingBeamElement.DeleteElement();

                foreach (var FrameBeam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
                {
                    var beamElement = FrameBeam.GetBeam(_document) as FamilyInstance;
                    // Split info is read before the piece is moved or recreated, and
                    // SetSplitParameters applies it last.
                    var startSplit = FrameBeam.HasStartSplitInfo();
                    var endSplit = FrameBeam.HasEndSplitInfo();
                    Curve insertCurve = PlateSplitUpdater.GetSplitInsertCurve(unSplitInsertCurve, FrameBeam, _fv);
                    bool locatedByCL;
                    // Called with no segment and false to read the locked state; a locked piece is
                    // skipped while the other pieces continue.
                    var isLocked = FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(FrameBeam, beamElement, null, false, out locatedByCL);                    

                    if (isLocked)
                        continue; //If beam is locked don't pass onto next. Other methods wont pass on the results to the next definition.
                    if (!_isSegmentAllowedToCreate(FrameBeam, insertCurve))
                    {
                        FrameBeam.RemoveAll(_document);
                        continue;
                    }

                    // The uncut check uses the row slot, not the piece. When it matches, return
                    // ends the whole loop, so pieces after this one are not visited.
                    if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, segment))
                    {
                        beamElement.DeleteElement();
                        if (segment.PlaceUncutSegment)
                        {                            
                            _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(segment, _document);
                            var insertCurveZeroCore = GetInsertCurveFromUnOffsetProfile(segment.UnCutSegment, offsetTranslation, item);
                            UpdateCustomInner(segment.UnCutSegment, insertCurveZeroCore, beamIndex, rowNumber, item, offsetTranslation);
                        }

                        return;
                    }
                    _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(segment, beamIndex, _document);

                    if (beamElement != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beamElement, insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1).ToString();
                    }
                    else
                    {
                        // A new piece is created, attached to its FramingBeam, and its lock and
                        // position state is initialized again with the new instance.
                        beamElement = CreateBeam(insertCurve, item.Symbol.Symbol);
                        FrameBeam.Tag = "Row" + (rowNumber + 1).ToString();
                        FrameBeam.Initalize(beamElement, "");
                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(FrameBeam, beamElement, null, false, out locatedByCL);
                    }
                    

                    var slope = BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(insertCurve), _fv, _frame.IsBottomRotateBySlope(segment));

                    // Builds the parameter segment for this piece from the full and piece curves,
                    // the split info and the slope; UpdateParameters works on it instead of the
                    // full segment.
                    var unSplitsegment = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve, insertCurve, FrameBeam, unSplitSegment, slope, null);
                    
                    // Second call, with the piece segment and true. Its locatedByCL output becomes
                    // buildInPlaceParameterIsAlreadySet, so build-in-place settings are not
                    // written again when it is true.
                    FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(FrameBeam, beamElement, unSplitsegment, true, out locatedByCL);

                    UpdateParameters(unSplitsegment, insertCurve, item, beamElement, locatedByCL);

                    if (_isFinalRoundOfUpdate)
                    {
                        PlateUpdateMiscUtils.SetLeftRightParameter(beamElement, segment, unSplitInsertCurve, FrameBeam);
                    }

                    // Regenerates after the location and parameter changes and before gap-in-layer
                    // and split parameters are applied to the piece.
                    DocumentRefreshUtils.RegenerateDocument(_document);
                    FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(beamElement, FrameBeam);
                    FullTopBottomProfileUpdaterBase.SetSplitParameters(beamElement, slope, startSplit, endSplit);
                }
            }
            catch { }
        }

        /// <summary>
        /// Update element common custom connection element parameters
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="beam"></param>
        /// <param name="item"></param>
        void UpdateParameters(ProfileSegment segment, Curve insertCurve, CustomJoinItemAnalyzed item, FamilyInstance beam, bool buildInPlaceParameterIsAlreadySet)
        {
            if (beam != null)
            {

                try
                {
                    var defaults = _frame.GetDefaultFrameInfo();

                    beam.SetTopBottomPlate(true, _frame, segment);
                    beam.SetRowParameter(item);
                    beam.SetRotatedParametersSpecialCase180(item);

                    beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData());

                    // For sills, Rotate180 is inverted only for the rotation call and restored on
                    // the line after the rotation call. The shared definition must not keep the inverted value, because an
                    // exception between the two lines would leave it inverted.
                    if (_isSill) item.Item.JoinItemDefinition.Rotate180 = !item.Item.JoinItemDefinition.Rotate180;

                    // Its result selects which branch of FlipBottomPlateBeams runs.
                    var isFlippedOrRotated = BeamRotator.RotateTopBottomPlate(_frameManager, item.Item.JoinItemDefinition, beam, _frame.GetCreateBeamData(), _fv, false);

                    if (_isSill) item.Item.JoinItemDefinition.Rotate180 = !item.Item.JoinItemDefinition.Rotate180;

                    // The slope comes from the insert curve direction and from whether the bottom
                    // rotates by slope.
                    beam.SetAngle(BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(insertCurve), _fv, _frame.IsBottomRotateBySlope(segment)), true);
                    beam.MitterByParameter(item, segment, _frame, defaults.RidgeSettings.IsBottomCornerRidges());

                    // Analytical start and end extensions are copied from the segment only when
                    // the global setting is on.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
                    }

                    if (!buildInPlaceParameterIsAlreadySet)
                        item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);

                    // Written again after the rotation and build-in-place steps, so the value from
                    // this call is the last one set.
                    beam.SetRowParameter(item);

                    // Both brace insert flags are cleared on every updated plate.
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);

                    UpdateParametersSpecificToBottomPlateOnly(segment, beam, item, isFlippedOrRotated);
                        
                }
                catch { }
            }
        }


        /// <summary>
        /// Override point for subclasses. The default writes left/right on the final round and then
        /// applies the bottom-plate facing rule.
        /// </summary>
        protected virtual void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool otherIndependentFlipOccuredBeforeThisFlip)
        {
            if (_isFinalRoundOfUpdate == true)
                PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment, null, null);
            FlipBottomPlateBeams(beam, otherIndependentFlipOccuredBeforeThisFlip);
        }

        /// <summary>
        /// Shifts the curve by the shared offset plus the item's two translations, then extends it
        /// to the segment's planes. Example: offset (0,0,0.5), TranslationFromZeroXAxis (0,0.1,0)
        /// and TranslationFromXAxisToYAxis (0,0,0.2) move the curve by (0,0.1,0.7) before
        /// lengthening.
        /// </summary>
        public Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, Curve originalUnOffsetCurve, XYZ offsetTranslation, CustomJoinItemAnalyzed item )
        {
            Curve originalUnOffsetCurveWithOffsets = originalUnOffsetCurve.CreateTransformed(Transform.CreateTranslation(offsetTranslation + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
            originalUnOffsetCurveWithOffsets = ProfileInsertLineCalculator.LengthenToPlanes(originalUnOffsetCurveWithOffsets, segment);
            return originalUnOffsetCurveWithOffsets;
        }

        /// <summary>
        /// Used for uncut subsegments: takes that segment's own profile curve and makes the same
        /// wall-side offset call as Update before delegating.
        /// </summary>
        Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, XYZ offsetTranslation, CustomJoinItemAnalyzed item)
        {
            Curve originalUnOffsetCurve = segment.ProfileCurve.GetCurve();
            FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, originalUnOffsetCurve, _fv.LeftToRight, false, false);
            return GetInsertCurveFromUnOffsetProfile(segment, originalUnOffsetCurve, offsetTranslation, item);
        }

        /// <summary>
        /// Create beam. On error return nothing
        /// </summary>
        /// <param name="insertCurve"></param>
        /// <param name="symbol"></param>
        FamilyInstance CreateBeam(Curve insertCurve, FamilySymbol symbol)
        {
            try
            {
                // Each beam is created on the host's level, with the host's unique id and this
                // updater's opening id.
                var beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, symbol, _frameManager.FrameHostLevel, insertCurve, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, _openingUid, false);

                return beam;
            }
            catch
            {
                return null;
            }

        }
                
        /// <summary>
        /// After an earlier flip or rotation, only the Flip setting acts, and it calls FlipFacing
        /// once more. Otherwise the setting is enforced as a state: None unflips a flipped beam and
        /// Flip flips an unflipped one, both only when the beam can flip; other settings change
        /// nothing.
        /// </summary>
        void FlipBottomPlateBeams(FamilyInstance beam, bool otherIndependentFlipOccuredBeforeThisFlip)
        {
            if (otherIndependentFlipOccuredBeforeThisFlip)
            {
                if (_frame.CommonWallFrameInfo.ToolsSettings.BottomPlateRotateType == RightSideRotateType.Flip)
                    beam.FlipFacing();
                
            }
            else
            {
                switch (_frame.CommonWallFrameInfo.ToolsSettings.BottomPlateRotateType)
                {
                    case RightSideRotateType.None:
                        if (beam.FacingFlipped && beam.CanFlipFacing) beam.flipFacing();
                        break;
                    case RightSideRotateType.Flip:
                        if (!beam.FacingFlipped && beam.CanFlipFacing) beam.flipFacing();
                        break;
                }
            }
        }

        /// <summary>
        /// Default bottom offset; a subclass overrides it to change how far GetItemToPlace raises
        /// the origin.
        /// </summary>
        protected virtual double GetOffset(ProfileSegment segment)
        {
            return _frame.GetBottomOffset(true);
        }

        

        
    }
}
