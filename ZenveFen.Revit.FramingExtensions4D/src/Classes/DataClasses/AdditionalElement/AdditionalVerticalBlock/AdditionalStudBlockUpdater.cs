/*
 * Re-lays the beams of each additional vertical block in a frame, taking the frame manager and
 * frame polygon from a FramingUpdater rather than from a base class. Update() walks the frame's
 * block list from the end. Update(block) finds the block's zero point from its lock settings and
 * splits the block definition into positioned items with CustomJoinAnalyzer. CreateUpdate then
 * moves or creates one beam per item, and UpdateParameters sets rotation, slope, row and end
 * parameters. A block with no zero point loses its beams and leaves the list, and intersection
 * cleanup runs once per full pass or per block when isFullUpdate is false.
 */
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock {
    public class AdditionalStudBlockUpdater {
        readonly Document _doc;
        readonly TotalFrame _frame;
        readonly FramingHost _frameHost;
        readonly FrameVectorBase _fv;
        readonly Level _level;

        readonly FramingUpdater _updater;
        readonly FramePolygon _framePolygon;

        readonly double _currentLayerWidth;

        public AdditionalStudBlockUpdater(TotalFrame frame, FramingHost frameHost, FramingUpdater updater) {
            _frame = frame;
            _frameHost = frameHost;
            _doc = _frameHost.Document;
            _level = _frameHost.ParentHost.GetLevel();
            _currentLayerWidth = _frame.GetCurrentLayerWidth();

            _fv = _frame.CommonWallFrameInfo.FrameV;

            _updater = updater;
            // The polygon is taken once here and reused for every insert line of every block.
            _framePolygon = FramePolygon.GetFramePolygon(_updater);
        }


        public void Update() {
            try {
                // Reverse order keeps RemoveAt(i) from shifting unvisited blocks. Of blocks 0 to
                // 2, dropping block 1 leaves block 0 where it was.
                for (int i = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Count - 1; i >= 0; i--) {
                    var block = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks[i];
                    bool isUpdated = Update(block, true);

                    if (!isUpdated) {
                        block.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc);
                        _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.RemoveAt(i);
                    }
                }

                DeleteIntersectedFrameElements();
            } catch {
                // ignored
            }
        }


        void DeleteIntersectedFrameElements() {
            var resolver = new VerticalBlockIntersectsFrameElementResolver(_frame, _doc);
            resolver.Resolve();
        }

        public bool Update(AdditionalVerticalBlock block, bool isFullUpdate = true) {
            try {
                // Slots are matched to the definition's total beam count before the loop, because
                // CreateUpdate indexes FramingBeams by item order.
                block.CreatedSegment.RemoveAddSegmentFramingBeams(block.Settings.Block.Definition.GetTotalBeamCount(), _doc);

                // The zero point is null when the lock mode is neither from a selected element nor
                // from a wall start or end, or when finding the point throws. In either case the
                // caller removes the block.
                var zero = GetZeroPoint(block);
                if (zero == null) {
                    return false;
                }

                double extraTranslationY = 0;

                int itemIndex = 0;

                var customJoinAnalyzer = new CustomJoinAnalyzer(block.Settings.Block, _currentLayerWidth, _doc);
                var analyzeItems = customJoinAnalyzer.AnalyzeT(zero, _fv.LeftToRight, _fv.Normal, _fv.Normal, extraTranslationY);


                foreach (var item in analyzeItems) {
                    CreateUpdate(item, block.CreatedSegment, itemIndex, zero);
                    itemIndex++;
                }

                // Needs to be here, because beams are created before this action.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(block.CreatedSegment, _doc, block.Settings.Block);


                // Only a single-block update does cleanup, marking, regeneration and formula
                // filling here. Regeneration comes before the formulas so that they see the moved
                // beams.
                if (!isFullUpdate) {
                    DeleteIntersectedFrameElements();

                    FrameMarker.GetFrameMarker(_frame, _frameHost).SetFramingMark(block);

                    _doc.RegenerateDocument();
                    BeamAutoParameterFiller.AutoCalculateFormulas(_doc, _frame, block.CreatedSegment.GetAllBeams(_doc), _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);
                }
            } catch {
                // ignored
            }

            // Exceptions thrown after the zero point is found are swallowed, so the block is still
            // reported as updated.
            return true;
        }

        /// <summary>
        /// The insert line goes through the zero point plus the item's offset and is shifted by
        /// TranslationFromXAxisToYAxis unless that is zero length. A locked beam is skipped
        /// together with its parameters. Otherwise the slot's beam gets the new line and symbol; if
        /// the slot has no beam, a new one is created and stored back at the same index. An
        /// exception skips only this item.
        /// </summary>
        public void CreateUpdate(CustomJoinItemAnalyzed item, FrameSegment segment, int index, XYZ zero) {
            try {
                var point = zero.Add(item.TranslationFromZeroXAxis);

                VerticalFrameSegment verticalSegment;
                var insertLine = GetInsertLine(point, out verticalSegment, item.Symbol.Symbol);
                if (insertLine != null && !item.TranslationFromXAxisToYAxis.IsZeroLength()) {
                    insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                }


                var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;

                if (!BeamCreator.IsBeamLocked(beam)) {
                    // A DissallowJoins setting with no value counts as false.
                    bool dissalowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue && _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                    if (beam != null) {
                        beam.AssignLocationCurve(insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, dissalowJoins);
                    } else {
                        beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _level, insertLine, dissalowJoins, false);
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam);
                    }

                    UpdateParameters(beam, item, verticalSegment, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
                }
            } catch {
                // ignored
            }
        }

        /// <summary>
        /// The order matters here. RotateStud reports whether rotation is disabled, and that flag
        /// is passed into SetRoofSlope along with the item's ExtendEnds.
        /// </summary>
        void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, FramingBeam fb) {
            BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
            bool isRotatingDisabled = BeamRotator.RotateStud(_updater._frameManager, beam, fb, item?.Item?.JoinItemDefinition);
            BeamCreator.SetRoofSlope(beam, segment, _frame, item.Item?.JoinItemDefinition?.ExtendEnds, true, true, null, null, isRotatingDisabled);

            FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);

            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

            // Top angle parameters are set only for items whose definition has Rotate90 set.
            if (item.Item.JoinItemDefinition.Rotate90) {
                VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, _frame, false);
            }
        }

        /// <summary>
        /// Delegates to AdditionalStudInsertLineCalculator with the frame manager and the cached
        /// polygon, and reports verticalSegment back for UpdateParameters.
        /// </summary>
        Line GetInsertLine(XYZ point, out VerticalFrameSegment verticalSegment, FamilySymbol symbol) {
            return AdditionalStudInsertLineCalculator.GetInsertLine(point, _updater._frameManager, symbol, out verticalSegment, _framePolygon);
        }

        /// <summary>
        /// Two kinds of lock mode give a base point and a direction. FromSelected and
        /// FromSelectedExternal start at the first end point of the selected segment's line, with
        /// the direction taken from DirectionFromSelected. Start-of-wall and end-of-wall modes take
        /// the point from AdditionalStudInsertLineCalculator and the direction from the mode
        /// itself. The point is then moved by Offset along that direction on the layer surface and
        /// projected onto the datum plane.
        /// </summary>
        XYZ GetZeroPoint(AdditionalVerticalBlock block) {
            XYZ point = null;

            try {
                XYZ direction = null;
                if (block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelected
                    || block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal) {
                    direction = block.Settings.LockToElementSettings.DirectionFromSelected.PickDirection(_frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    point = block?.GetStartSegmentLine(_doc, _frame)?.GetEndPoint(0);
                }
                else if(block.Settings.LockToElementSettings.LockDirectionForm.IsFromStartOrEnd()) {
                    direction = block.Settings.LockToElementSettings.LockDirectionForm.PickDirection(_frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    point = AdditionalStudInsertLineCalculator.GetStartPointWhenFromStartEndOfWall(block.Settings.LockToElementSettings.LockDirectionForm, block.Settings.LockToElementSettings.Offset, _updater._frameManager, false);
                }

                if (point != null) {
                    point = _updater._frameManager.DatumPlane.OffsetPointOnLayerSurface(point, direction, block.Settings.LockToElementSettings.Offset, false, true);
                    point = _updater._frameManager.DatumPlane.PointProjectionOnPlane(point);
                }
            } catch {
                // ignored
            }

            return point;
        }
    }
}
