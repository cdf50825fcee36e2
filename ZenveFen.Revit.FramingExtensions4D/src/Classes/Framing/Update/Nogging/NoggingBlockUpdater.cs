/*
 * Places and updates the Revit framing beams for the nogging rows of a wall frame, following a
 * custom join block definition. For each horizontal segment, CreateUpdate sizes the segment's beam
 * slots and has a CustomJoinAnalyzer work out an offset and a symbol for each block item. It then
 * moves or creates one beam per item and sets its parameters through a NoggingParametersUpdater.
 * Segments whose profile curve has splits get a second pass that handles only the split beams,
 * rebuilding each piece on its own sub-curve. The _block field is shared by both passes and is
 * reset for every segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Fields such as _doc, _frame, _protectionBoxesDeleteOrMove and _disallowJoins are used here
    /// without being declared, so they come from NoggingUpdaterBase.
    /// </summary>
    public class NoggingBlockUpdater : NoggingUpdaterBase
    {
        /// <summary>
        /// Block used to place the current segment; it may be swapped for a clone whose first item
        /// has been rewritten.
        /// </summary>
        private NoggingBlock _block;
        /// <summary>
        /// Built from the same frame manager, settings, vertical symbol, cut flag and protection
        /// boxes that the base class receives.
        /// </summary>
        private NoggingParametersUpdater _parameterUpdater;
        /// <summary>
        /// Its Settings.Settings pick the stud type, the slope rotation and the external/internal
        /// mode used when analysing items.
        /// </summary>
        private NoggingsManager _nm;

        public NoggingBlockUpdater(WallFramingManager frameManager, NoggingsManager noggingManager,
            FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> protectionBoxesCantSecondaryVerticalStud, bool isCutOpenings) : base(frameManager, noggingManager.Settings.Settings, verticalSymbol, protectionBoxesCantSecondaryVerticalStud, isCutOpenings)
        {
            _nm = noggingManager;
            _parameterUpdater = new NoggingParametersUpdater(frameManager, noggingManager.Settings.Settings, verticalSymbol, isCutOpenings, protectionBoxesCantSecondaryVerticalStud);
        }

        /// <summary>
        /// The highest row number is computed once over all segments, so every segment is updated
        /// against the same value. An empty list makes Max throw, and the catch then returns with
        /// nothing placed. Any exception also stops the remaining segments.
        /// </summary>
        public void CreateUpdate(List<HorizontalFrameSegment> noggings, ArrayNoggings currentArray, NoggingBlock block)
        {
            try
            {
                int currentArrayMaxPlacedRowNumber = noggings.Max(x => x.RowNumber);
                foreach (HorizontalFrameSegment segment in noggings)
                {
                    // Reset on every segment because the simple pass may replace _block with a
                    // clone meant only for one segment.
                    _block = block;
                    CreateUpdate(currentArray, segment, currentArrayMaxPlacedRowNumber);
                    // The simple pass keeps beams whose HasSplits is not true and the split pass
                    // keeps those where it is true, so the two passes divide the beams by the same
                    // test.
                    if (segment.ProfileCurve.HasSplits())
                    {
                        CreateUpdateSplit(currentArray, segment, currentArrayMaxPlacedRowNumber);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds or updates the unsplit beams of one segment. The first branch is for segments
        /// that stored a custom join item for a split stud; the second uses the block as given.
        /// </summary>
        private void CreateUpdate(ArrayNoggings currentArray, HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            ItemInJoinVm customJoinItemDefinition;
            // If the setting is absent, the whole block is placed normally in the else branch.
            if (segment.GetSetting("SplitedStudOriginalCustomItemRepresentingBeam", out customJoinItemDefinition))
            {
                try
                {
                    // The block is cloned before its first item is rewritten, so the caller's
                    // block stays untouched. _block is reset to the caller's block before each
                    // segment, so later segments start from the original definition.
                    _block = _block.CloneXML();
                    // If the block has no items, FirstOrDefault returns null and the catch leaves
                    // _block as the unchanged clone.
                    _block.Block.Definition.Items.FirstOrDefault().JoinItemDefinition = customJoinItemDefinition;
                    // Type priority: the stored item's own type, then the original unsplit stud
                    // type looked up by UID, and otherwise the block's existing type.
                    if (customJoinItemDefinition.TypeDefinition != null)
                    {
                        _block.Block.Definition.Items.FirstOrDefault().TypeDefinition = customJoinItemDefinition.TypeDefinition;
                    }
                    else
                    {
                        FamilySymbol originalType = GetOriginalUnSplitStudSymbol(segment);
                        if (originalType != null)
                        {
                            _block.Block.Definition.Items.FirstOrDefault().TypeDefinition = new SerializedTypeByDepth(originalType);
                        }
                    }
                }
                catch
                {
                }

                // Only one beam slot is kept here. Analysis may still return several items, so the
                // check on the next lines stops at the slot count. Example: a block with 3 items
                // yields 3 analysed items, but only index 0 is placed.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, 1, _doc);
                List<CustomJoinItemAnalyzed> analysisResult = GetItemsToPlace(segment, currentArray);
                int index = 0;
                // One result object is passed from item to item, so a move applied to one item can
                // shift the items after it.
                MoveDeleteIntersectingResult moveRemoveData = new MoveDeleteIntersectingResult();
                foreach (CustomJoinItemAnalyzed item in analysisResult)
                {
                    if (index >= segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count) break;
                    if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]?.HasSplits() != true)
                    {
                        // Replaced by the original unsplit stud type when the segment stores its
                        // UID; otherwise the analysed symbol is kept.
                        item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                        moveRemoveData =
                           CreateUpdateSimpleNogging(item, index, currentArray, segment, currentArrayMaxPlacedRowNumber,
                               moveRemoveData);
                    }

                    index++;
                }
            }
            else
            {
                // The slot count equals the block's total beam count, so each analysed item
                // indexes its own slot; there is no bound check in this loop.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, _block.Block.Definition.GetTotalBeamCount(), _doc);
                List<CustomJoinItemAnalyzed> analysisResult = GetItemsToPlace(segment, currentArray);
                int index = 0;
                MoveDeleteIntersectingResult moveRemoveData = new MoveDeleteIntersectingResult();
                foreach (CustomJoinItemAnalyzed item in analysisResult)
                {
                    if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]?.HasSplits() != true)
                    {
                        item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                        moveRemoveData =
                            CreateUpdateSimpleNogging(item, index, currentArray, segment, currentArrayMaxPlacedRowNumber,
                                moveRemoveData);
                    }

                    index++;
                }
            }
        }
        /// <summary>
        /// Second pass for segments with splits. It resizes the slots the same way as the plain
        /// branch, then only handles beams whose HasSplits is true, one call per split parent beam.
        /// </summary>
        private void CreateUpdateSplit(ArrayNoggings currentArray, HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, _block.Block.Definition.GetTotalBeamCount(), _doc);
            List<CustomJoinItemAnalyzed> analysisResult = GetItemsToPlace(segment, currentArray);
            int index = 0;
            foreach (CustomJoinItemAnalyzed item in analysisResult)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]?.HasSplits() == true)
                {
                    item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                    CreateUpdateSplitNogging(item, index, currentArray, segment, currentArrayMaxPlacedRowNumber);
                }

                index++;
            }
        }
        /// <summary>
        /// Sets up the axes and distance transforms for this frame's settings, then analyses the
        /// block. The origin is zero and the layer offset is zero, so each result is a translation
        /// relative to the segment curve, applied later in GetInsertCurve.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemsToPlace(HorizontalFrameSegment segment, ArrayNoggings currentArray)
        {
            XYZ origin = XYZ.Zero;
            double currentLayerYOffset = 0;
            XYZ xAxis = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            // Vertical-nogging stud types measure item offsets along the wall's left-to-right
            // direction instead of bottom-to-top.
            if (StudTypeUtilities.IsVerticalNogging(_nm.Settings.Settings.StudsType)) xAxis = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            // For diagonal noggings, a distance along bottom-to-top is converted to the direction
            // in the wall plane that is perpendicular to the segment. Without slope rotation, it
            // is converted onto the 2D form of xAxis. With slope rotation, it is returned
            // unchanged; it is also returned unchanged if the conversion throws.
            Func<double, double> xPlaceTransformMethod = distanceInXAxis =>
            {
                try
                {
                    if (NoggingsUpdater.IsDiagonalNoggings(_nm))
                    {
                        var segmentNormalToWallNormal = segment.ProfileCurve.GetVector().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal);
                        distanceInXAxis = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInXAxis, _frame.CommonWallFrameInfo.FrameV.BottomToTop, segmentNormalToWallNormal);
                    }
                    else if (_nm?.Settings?.Settings?.RotateBySlope == false)
                    {
                        distanceInXAxis = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInXAxis, xAxis, xAxis.Get2DVector());
                    }
                }
                catch
                {
                }

                return distanceInXAxis;
            };
            // By default, items are laid out across the wall thickness along the wall normal, with
            // no y transform and no size recalculator.
            XYZ yAxis = _frame.CommonWallFrameInfo.FrameV.Normal;
            double currentLayerWidth = _frame.GetCurrentLayerWidth();
            Func<double, double> yPlaceTransformMethod = null;
            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> yPlaceSymbolSizeCalcMethod = null;
            // In Vertically mode, items stack along global Z; offsets measured along the wall
            // normal are converted to Z. The size calculator follows the roof normal when
            // RotateBySlope is on.
            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.Vertically)
            {
                yAxis = XYZ.BasisZ;
                yPlaceTransformMethod = distanceInYAxis => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                yPlaceSymbolSizeCalcMethod = CustomBlockRotateBySlope.YPlaceByZ(xAxis, yAxis);
                if (_nm?.Settings?.Settings?.RotateBySlope == true)
                {
                    yPlaceSymbolSizeCalcMethod = CustomBlockRotateBySlope.YPlaceVerticallyAsRotatedByRoofNormal(_frame.CommonWallFrameInfo.FrameV.Normal);
                }
            }
            else if (_nm?.Settings?.Settings?.RotateBySlope == false)
            {
                yPlaceSymbolSizeCalcMethod = CustomBlockRotateBySlope.YPlaceByRoofNormalButElementsRotatedAsZ(xAxis, yAxis);
            }

            // The obsolete mode overrides whatever size calculator was chosen above. It switches
            // the y axis to Z only when the array needs an offset recalculation and slope rotation
            // is on.
            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.ObsoleteOldNoggings)
            {
                if (currentArray.IsOffsetTypeRecalculationNeeded(_frame, _frame.GetCurrentLayerWidth()))
                {
                    if (_nm.Settings.Settings.RotateBySlope)
                    {
                        yAxis = XYZ.BasisZ;
                        yPlaceTransformMethod = distanceInXAxis => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInXAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                    }
                }

                // Height in the y direction is H plus twice half of B, converted from the
                // horizontal projection of xAxis onto xAxis itself; Rotate90 swaps B and H.
                // Example: H=90 and B=45 give 90 + 2 × the converted value of 22.5.
                yPlaceSymbolSizeCalcMethod = ((itemInJoin, fs) => itemInJoin.JoinItemDefinition.Rotate90 == false ? fs.H + 2 * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(fs.B * 0.5, xAxis.GetXYZWithZ(0).Normalize(), xAxis) : fs.B + 2 * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(fs.H * 0.5, xAxis.GetXYZWithZ(0).Normalize(), xAxis));
                // Without slope rotation, the formula above is replaced by the roof-normal
                // calculator with elements rotated as Z.
                if (_nm.Settings.Settings.RotateBySlope == false)
                {
                    yPlaceSymbolSizeCalcMethod = CustomBlockRotateBySlope.YPlaceByRoofNormalButElementsRotatedAsZ(xAxis, yAxis);
                }
            }

            CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(_block.Block, currentLayerWidth, _doc, xPlaceTransformMethod, yPlaceTransformMethod);
            analyzer.SetYAxisSymbolSizeRecalculator(yPlaceSymbolSizeCalcMethod);
            List<CustomJoinItemAnalyzed> analysisResult = analyzer.AnalyzeT(origin, xAxis, yAxis, yAxis, currentLayerYOffset);
            return analysisResult;
        }
        /// <summary>
        /// Returns the passed symbol unchanged when there is no stored UID, when the element is not
        /// a FamilySymbol, or when the lookup throws.
        /// </summary>
        private FamilySymbolAndDimensionData GetNoggingSymbolWhenSplittingElement(HorizontalFrameSegment segment,
            FamilySymbolAndDimensionData framingSymbol)
        {
            try
            {
                string typeUid;
                if (segment.GetSerializedSetting("SplitedStudOriginalUnsplitedStudTypeUID", out typeUid))
                {
                    FamilySymbol stud = CollectorUtils.GetElement(_doc, typeUid) as FamilySymbol;
                    if (stud != null)
                    {
                         return new FamilySymbolAndDimensionData(stud);
                    }
                }
            }
            catch
            {

            }

            return framingSymbol;
        }
        /// <summary>
        /// Same lookup as above, but it returns null instead of a fallback, so the caller keeps the
        /// block's type.
        /// </summary>
        private FamilySymbol GetOriginalUnSplitStudSymbol(HorizontalFrameSegment segment)
        {
            try
            {
                string typeUid;
                if (segment.GetSerializedSetting("SplitedStudOriginalUnsplitedStudTypeUID", out typeUid))
                {
                    FamilySymbol stud = CollectorUtils.GetElement(_doc, typeUid) as FamilySymbol;
                    return stud;
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Shifts the profile curve by the sum of the item's two translations, then lengthens it to
        /// the segment's end planes. The original, unshifted endpoints are passed as references.
        /// </summary>
        private Curve GetInsertCurve(HorizontalFrameSegment segment, CustomJoinItemAnalyzed item)
        {
            Curve curve = segment.ProfileCurve.GetCurve();
            Curve insertLine = curve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis +
                                                                                    item.TranslationFromXAxisToYAxis));
            insertLine = ProfileInsertLineCalculator.LengthenToPlanes(insertLine, segment, curve.GetEndPoint(0), curve.GetEndPoint(1));
            return insertLine;
        }

        /// <summary>
        /// Places one item into slot index and returns the same result object it received, since it
        /// is a class. The current-move flag is cleared first, but a transform recorded by an
        /// earlier item is kept.
        /// </summary>
        private MoveDeleteIntersectingResult CreateUpdateSimpleNogging(CustomJoinItemAnalyzed item, int index, ArrayNoggings currentArray,
            HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber, MoveDeleteIntersectingResult previousItemMoveRemoveData)
        {
            var moveRemovedata = previousItemMoveRemoveData;
            moveRemovedata.CurrentItemWasMovedRemoveTheRemaining = false;
            try
            {

                FramingBeam framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                FamilyInstance ins = framingBeam.GetBeam(_doc) as FamilyInstance;
                if (previousItemMoveRemoveData.DeleteCurrent())
                {
                    framingBeam.RemoveAll(_doc);
                    return moveRemovedata;
                }

                FamilySymbol symbol = item.Symbol.Symbol;
                Curve insertCurve = GetInsertCurve(segment, item);

                // The protection-box move and the move service apply only to straight curves;
                // other curves go straight to the delete check.
                if (insertCurve is Line line)
                {
                    //move
                    Transform newTrans;
                    // Checks against the delete-or-move protection boxes and asks for a Move
                    // resolution. If the beam cannot be moved clear, it is removed and the result
                    // is returned.
                    bool moveOk = !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix<OrientedBoundingBoxFromElements>(_frame.Get180(), ref line, _protectionBoxesDeleteOrMove, symbol, ElementIntersectsBoundingBoxResolveType.Move, out newTrans, false, true);
                    if (moveOk == false)
                    {
                        framingBeam.RemoveAll(_doc);
                        return moveRemovedata;
                    }

                    // A non-null transform means this item was moved. It is stored so that later
                    // items in the segment that were not moved get the same shift, which keeps the
                    // block's items aligned. An item that was moved itself is not shifted again.
                    if (newTrans != null)
                    {
                        moveRemovedata.SomePreviousItemMoveTransform = newTrans;
                        moveRemovedata.CurrentItemWasMovedRemoveTheRemaining = true;
                    }
                    else
                    {
                        if (previousItemMoveRemoveData.SomePreviousItemMoveTransform != null) line = line.CreateTransformed(previousItemMoveRemoveData.SomePreviousItemMoveTransform) as Line;
                    }

                    // Move settings are always read from the segment's first beam, whatever the
                    // index of this item.
                    insertCurve = MoveStudService.MoveStudLineIfHasSettings(line,
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0], _frame.CommonWallFrameInfo.FrameV.LeftToRight);


                    // move end
                }
                // A beam carrying a delete setting is removed here, before any location or
                // parameter update.
                if (DeleteStudService.DeleteStudIfHasDeleteSetting(framingBeam, _doc, segment.ProfileCurve, false)) return moveRemovedata;

                // A locked existing beam keeps its location and symbol. An unlocked one gets the
                // new curve and symbol. A missing beam is created and stored in its slot so later
                // runs update it.
                if (ins != null)
                {
                    if (ins.IsBeamLocked() == false)
                    {
                        ins.AssignLocationCurve(insertCurve, symbol, segment.ProfileCurve.FramingBeamsMngr, _disallowJoins);
                    }
                }
                else
                {
                    ins = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, symbol,
                        FrameManager.FrameHostLevel, insertCurve, _disallowJoins, false, "", false);
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(ins, "");
                }

                // Parameters are set even on locked beams, using the final insert curve after any
                // move.
                _parameterUpdater.UpdateSetParametersValues(item, currentArray, ins,
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], _frameHostSideBoxes,
                    segment, _copySlope, _setLeftRightParameters, _isLeft, _isRight, insertCurve, currentArrayMaxPlacedRowNumber);
                if (ins.IsBeamLocked())
                {
                    DeleteOriginalStudIfSplitInstanceIsUpdated(ins);
                }

            }
            catch
            {
            }
            return moveRemovedata;
        }

        /// <summary>
        /// Deletes the parent beam's instance, then rebuilds each split piece. The segment's
        /// profile curve is temporarily set to each piece's line, so GetInsertCurve and the join
        /// data work per piece; the curve is restored after the loop.
        /// </summary>
        private void CreateUpdateSplitNogging(CustomJoinItemAnalyzed item, int index, ArrayNoggings currentArray,
            HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            try
            {
                FramingBeam beamOfSplit = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                FamilyInstance ins = beamOfSplit.GetBeam(_doc) as FamilyInstance;
                if (ins != null) ins.DeleteElement();
                Curve initialSegmentCurve = segment.ProfileCurve.GetCurve();
                foreach (FramingBeam framingBeam in beamOfSplit.SplittedBeams)
                {
                    FamilyInstance insExisting = framingBeam.GetBeam(_doc) as FamilyInstance;
                    // Pieces with a delete setting are skipped and are neither created nor moved.
                    if (DeleteStudService.DeleteStudIfHasDeleteSetting(framingBeam, _doc, segment.ProfileCurve, true)) continue;
                    segment.ProfileCurve.SetCurve(framingBeam.LocationCurve.GetLine());
                    FamilySymbol symbol = item.Symbol.Symbol;
                    Line insertLineBase = segment.ProfileCurve.GetLine();
                    insertLineBase = GetInsertCurve(segment, item) as Line;
                    Line insertLine = MoveStudService.MoveStudLineIfHasSettings(insertLineBase, framingBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    if (insExisting != null)
                    {
                        if (insExisting.IsBeamLocked() == false)
                        {
                            insExisting.AssignLocationCurve(insertLine, symbol, segment.ProfileCurve.FramingBeamsMngr, _disallowJoins);
                        }
                    }
                    else
                    {
                        insExisting = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId,
                            _doc, symbol, FrameManager.FrameHostLevel, insertLine, _disallowJoins, false, "", false);
                        framingBeam.Initalize(insExisting, "");
                    }

                    if (insExisting != null)
                    {
                        if (insertLine != null)
                        {
                            Line s = insertLine;
                            // The protection check here runs after placing, using the tool
                            // settings' resolve type. If it fails, every beam of the segment is
                            // removed and the loop moves on to the next piece.
                            bool resolved = !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(), ref s,
                                _protectionBoxesDeleteOrMove, symbol, _frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType, false);
                            if (resolved == false) // can't fix
                            {
                                segment.ProfileCurve.RemoveAllBeams(_doc);
                                continue;
                            }

                        }

                        // Parameters are written with the parent beam and the current piece passed
                        // separately.
                        _parameterUpdater.UpdateSetParametersValues(item, currentArray, insExisting,
                            beamOfSplit, _frameHostSideBoxes, segment, _copySlope, _setLeftRightParameters, _isLeft, _isRight, insertLine, currentArrayMaxPlacedRowNumber, framingBeam);
                        // An end that was not produced by a split takes the segment's join. The
                        // flange is set only when that end has no join target.
                        if (framingBeam.HasStartSplitInfo() == false)
                        {
                            if (segment.JoinsToOnStart == null)
                            {
                                insExisting.SetStartFlange(segment.StartFlange, false);
                            }
                            insExisting.SetStartData(segment.JoinsToOnStart, true, false, false, false, false);
                        }
                        else
                        {
                            // For a split end, the document is regenerated first; then the join is
                            // cleared, the flange and brace slope angle are zeroed, and the end is
                            // marked as split.
                            this._doc.RegenerateDocument();
                            insExisting.SetStartData(null, true, false, false, false, false);
                            insExisting.SetStartFlange(0, false);
                            insExisting.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, 0);
                            insExisting.SetBeamStartIsSplited();
                        }

                        if (framingBeam.HasEndSplitInfo() == false)
                        {
                            if (segment.JoinsToOnEnd == null)
                            {
                                insExisting.SetEndFlange(segment.endFlange, false);
                            }
                            insExisting.SetEndData(segment.JoinsToOnEnd, true, false, false, false, false);
                        }
                        else
                        {
                            this._doc.RegenerateDocument();
                            insExisting.SetEndData(null, true, false, false, false, false);
                            insExisting.SetEndFlange(0, false);
                            insExisting.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, 0);
                            insExisting.SetBeamEndIsSplited();
                        }
                    }
                }

                segment.ProfileCurve.SetCurve(initialSegmentCurve);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Carries move state between the items of one segment within a single pass.
        /// </summary>
        class MoveDeleteIntersectingResult
        {
            bool _currentItemWasMovedRemoveTheRemaining;
            public bool CurrentItemWasMovedRemoveTheRemaining
            {
                get { return _currentItemWasMovedRemoveTheRemaining; }
                set
                {
                    _currentItemWasMovedRemoveTheRemaining = value;
                    // Once any item is moved, PreviousItemWasMovedRemoveTheRemaining stays true
                    // for the rest of the segment; clearing the current flag does not reset it.
                    if (value) PreviousItemWasMovedRemoveTheRemaining = true;
                }
            }

            public bool PreviousItemWasMovedRemoveTheRemaining;


            /// <summary>
            /// Transform of the last item that the protection check moved, applied to the items
            /// that follow it when they are not moved.
            /// </summary>
            public Transform SomePreviousItemMoveTransform;
            public MoveDeleteIntersectingResult() { }

            public bool DeleteCurrent()
            {
                return false;
            }
        }
    }
}
