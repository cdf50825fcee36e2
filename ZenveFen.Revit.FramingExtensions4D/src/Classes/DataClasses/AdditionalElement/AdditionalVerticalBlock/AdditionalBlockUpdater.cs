/*
 * Re-lays the framing beams of each additional vertical block in a frame, using the frame manager,
 * host and polygon context from VerticalBlockBase. Update() walks the frame's block list. For each
 * block, Update(block) finds a zero point, has CustomJoinAnalyzer split the block definition into
 * positioned items, and lets CreateUpdate move or create one beam per item in the block's segment.
 * A block with no zero point loses its beams and leaves the list. Intersection cleanup runs once
 * after a full pass, or per block when isFullUpdate is false, together with marking, regeneration
 * and formula filling.
 */
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock {
    public class AdditionalBlockUpdater : VerticalBlockBase {
        readonly Document _doc;
        readonly TotalFrame _frame;
        readonly FramingHost _frameHost;
        readonly FrameVectorBase _fv;
        readonly Level _level;

        readonly double _currentLayerWidth;

        public AdditionalBlockUpdater(WallFramingManager frameManager, FramePolygon framePolygon) : base(frameManager, framePolygon) {
            _frame = _frameManager.Frame;
            _frameHost = _frameManager.FrameHost;
            _doc = _frameHost.Document;
            _level = _frameManager.FrameHostLevel;
            _currentLayerWidth = _frame.GetCurrentLayerWidth();

            _fv = _frame.CommonWallFrameInfo.FrameV;
        }


        public void Update() {
            try {
                // The loop runs backwards so RemoveAt(i) only shifts blocks already visited. With
                // three blocks, i runs 2, 1, 0, and removing block 1 leaves block 0 at index 0.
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
                // CreateUpdate addresses the segment's FramingBeams by the running item index, so
                // the slots are first matched to the definition's total beam count.
                block.CreatedSegment.RemoveAddSegmentFramingBeams(block.Settings.Block.Definition.GetTotalBeamCount(), _doc);

                // A null zero point is the only way this method returns false, and the caller then
                // deletes the block's beams and drops the block.
                var zero = GetZeroPoint(block, block.Settings.LockToElementSettings);
                if (zero == null) {
                    return false;
                }

                double extraTranslationY = 0;

                int itemIndex = 0;

                var customJoinAnalyzer = new CustomJoinAnalyzer(block.Settings.Block, _currentLayerWidth, _doc);
                // Each analyzed item carries an offset from the zero point and a further shift for
                // its insert line, and CreateUpdate applies both. extraTranslationY stays 0 here.
                var analyzeItems = customJoinAnalyzer.AnalyzeT(zero, _fv.LeftToRight, _fv.Normal, _fv.Normal, extraTranslationY);


                foreach (var item in analyzeItems) {
                    // itemIndex pairs the n-th analyzed item with the n-th beam slot of the
                    // segment.
                    CreateUpdate(item, block.CreatedSegment, itemIndex, zero);
                    itemIndex++;
                }

                // Needs to be here, because beams are created before this action.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(block.CreatedSegment, _doc, block.Settings.Block);


                // Only a single-block update does the finishing work here. A full pass leaves the
                // cleanup to Update(), which runs it once.
                if (!isFullUpdate) {
                    DeleteIntersectedFrameElements();

                    FrameMarker.GetFrameMarker(_frame, _frameHost).SetFramingMark(block);

                    _doc.RegenerateDocument();
                    BeamAutoParameterFiller.AutoCalculateFormulas(_doc, _frame, block.CreatedSegment.GetAllBeams(_doc), _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);
                }
            } catch {
                // ignored
            }

            // Exceptions thrown after the zero point is found are swallowed, and the method still
            // returns true, so the block is kept.
            return true;
        }

        /// <summary>
        /// Places one analyzed item. The point is the zero point plus the item's offset, and the
        /// insert line through it is shifted when the item's second translation is non-zero. The
        /// slot's beam is then moved, or a new beam is created and stored in that slot. Locked
        /// beams are skipped, parameters included, and an exception skips only this item.
        /// </summary>
        void CreateUpdate(CustomJoinItemAnalyzed item, FrameSegment segment, int index, XYZ zero) {
            try {
                var point = zero.Add(item.TranslationFromZeroXAxis);

                VerticalFrameSegment verticalSegment;
                var insertLine = GetInsertLine(point, out verticalSegment, item.Symbol.Symbol);
                if(insertLine != null && !item.TranslationFromXAxisToYAxis.IsZeroLength()) {
                    insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                }


                var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;

                if (!BeamCreator.IsBeamLocked(beam)) {
                    // A DissallowJoins setting with no value counts as false.
                    bool dissalowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue && _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                    if (beam != null) {
                        beam.AssignLocationCurve(insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, dissalowJoins);
                    }
                    else {
                        beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _level, insertLine, dissalowJoins, false);
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam);
                    }

                    UpdateParameters(beam, item, verticalSegment, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
                }
            } catch {
                // ignored
            }
        }
    }
}
