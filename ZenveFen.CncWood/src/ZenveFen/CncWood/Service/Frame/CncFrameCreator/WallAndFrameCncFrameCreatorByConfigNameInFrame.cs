/*
 * Builds CNC frames for host frames that each carry an analyzer config, then fills in every layer
 * of each frame. CreateCncFrameStructure creates the frame from the host frame, attaches the
 * config, and hands the frame to CollectFrameLayersMembers. What each layer receives depends on
 * whether it has total frames, on the global Core.SawType, and on the config's ExportLayers
 * setting. Under saw types that do not cut layers, a framed layer gets members from
 * TotalFrameMembersExtractor and, when any are found, connectors, top and bottom pads and framing
 * linked to the wall; a framed layer with no members is marked virtual. Parts are extracted for
 * every layer, once with false and once with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.Utils;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class WallAndFrameCncFrameCreatorByConfigNameInFrame : ICncFrameStructureFactory<WallAndFramesWithConfig>
    {
        /// <summary>
        /// Given the document, a layer's total frames and the material, returns that layer's
        /// members; the result replaces LayerElements.
        /// </summary>
        public Func<Document, List<TotalFrame>, StructuralMaterialType, List<Element>> TotalFrameMembersExtractor { get; set; }
        /// <summary>
        /// Returns the parts of one compound-structure layer of a host; results for false go to
        /// LayerParts and results for true go to LayerPartsWithExcluded.
        /// </summary>
        public Func<HostObject, CompoundStructureLayerInfo, bool, List<Part>> LayerPartsExtractor { get; set; }
        public IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> StructuralConnectorCollectorForFrameElementsFactory { get; set; } 
        /// <summary>
        /// This material goes to the member extractor and both pad helpers; the constructor always
        /// overwrites the Wood default.
        /// </summary>
        private StructuralMaterialType _materialType = StructuralMaterialType.Wood;
       
        public WallAndFrameCncFrameCreatorByConfigNameInFrame(StructuralMaterialType materialType,
            Func<Document, List<TotalFrame>, StructuralMaterialType, List<Element>> totalFrameMembersExtractor,
             Func<HostObject,  CompoundStructureLayerInfo, bool, List<Part>> layerPartsExtractor,
            IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory)
        {
            _materialType = materialType;
            TotalFrameMembersExtractor = totalFrameMembersExtractor;
            StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
            LayerPartsExtractor = layerPartsExtractor;
        }

        public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<WallAndFramesWithConfig> selectedFrames)
        {
            List<CncFrame> cncFrames = new List<CncFrame>();
            // A null or empty list returns an empty result and leaves the status text unchanged.
            if (!CollectionUtils.IsNullOrEmptyIList(selectedFrames))
            {
                int i = 0;
                foreach (var wallAndFramesWithConfig in selectedFrames)
                {
                    // The progress line reads the id of the host frame's parent host, so that
                    // chain must be non-null for every item.
                    ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++i, selectedFrames.Count, wallAndFramesWithConfig.HostFrame.FrameHost.ParentHost.Id.IntegerValue));
                    var cncFrame = CncFrame.CreateCncFrameStructure(docH, wallAndFramesWithConfig.HostFrame);
                    // A null frame is skipped, but it has already advanced the progress counter.
                    if (cncFrame == null) continue;
                    // The config must be set before the layer walk, because the CLT panel check in
                    // CollectFrameLayersMembers reads it from the frame.
                    cncFrame.FrameAnalyzerConfig = wallAndFramesWithConfig.FrameAnalyzerConfig;
                    CollectFrameLayersMembers(cncFrame);
                    cncFrames.Add(cncFrame);
                }
                // Clears the status line once all items are processed.
                ProgressUtilities.SetStatus("");
            }
            return cncFrames;
        }

        private void CollectFrameLayersMembers(CncFrame layeredHost)
        {
            if (CollectionUtils.IsNullOrEmptyIList(layeredHost.Layers)) return;
            foreach (var frameLayerM in layeredHost.Layers)
            {
                if (!CollectionUtils.IsNullOrEmptyIList(frameLayerM.LayerTotalFrames))
                {
                    // Members are extracted only for saw types other than the two layer-cutting
                    // ones; under those, a layer gets its parts only from the block further down.
                    if (Core.SawType != CncType.CUT_LAYERS && Core.SawType != CncType.CUT_LAYERS_WITH6MILLING)
                    {
                        frameLayerM.LayerElements = TotalFrameMembersExtractor(layeredHost.HostElement.Document, 
                           frameLayerM.LayerTotalFrames, _materialType);
                        if (!CollectionUtils.IsNullOrEmptyIList(frameLayerM.LayerElements))
                        {
                            // Connectors, pads and linked framing each sit in their own try, so a
                            // failure in one does not stop the others; a caught exception leaves
                            // that property unchanged.
                            try
                            {
                                var connectionCollector = StructuralConnectorCollectorForFrameElementsFactory.Construct(frameLayerM);
                                frameLayerM.LayerStrucutralConnectionElements = connectionCollector.Provide(layeredHost.HostElement.Document);
                            }
                            catch
                            {
                                // ignored
                            }

                            try
                            {
                                //Pads
                                frameLayerM.LayerTopPads = TotalFrameHelperUtils.GetFrameTopPadsWoodenNonEmptyMembers(layeredHost.HostElement.Document, 
                                    frameLayerM.LayerTotalFrames, _materialType);
                                // Bottom pads share a try with top pads, so an exception from the
                                // top-pad call means bottom pads are not computed.
                                frameLayerM.LayerBottomPads = TotalFrameHelperUtils.GetFrameBottomPadsWoodenNonEmptyMembers(layeredHost.HostElement.Document, 
                                    frameLayerM.LayerTotalFrames, _materialType);
                            }
                            catch
                            {
                                // ignored
                            }

                            try
                            {
                                // Linked framing is gathered only when the host is a HostObject.
                                if (layeredHost.HostElement is HostObject frameHost)
                                {
                                    // If any member is not a FamilyInstance, the Cast throws when
                                    // ToList runs, and the catch skips linking for the layer.
                                    var linkedToWalLs = FrameAssemblyUtilities.GetLinkedToWall(frameHost, frameLayerM.LayerElements,
                                        frameLayerM.LayerElements.Cast<FamilyInstance>().ToList(), BuiltInCategory.OST_StructuralFraming, false);                              
                                    if (!CollectionUtils.IsNullOrEmptyIList(linkedToWalLs))
                                    {                                       
                                        // One returned element that is not a FamilyInstance drops
                                        // the whole batch, not just that element.
                                        if (linkedToWalLs.All(x => x is FamilyInstance))
                                        {
                                            
                                            foreach (var linkedToWal in linkedToWalLs)
                                            {
                                                // Matching by UniqueId keeps an element that is
                                                // already a member from being added a second time.
                                                if (!frameLayerM.LayerElements.Any(e => e.UniqueId == linkedToWal.UniqueId))
                                                {
                                                    frameLayerM.LayerElements.Add(linkedToWal);
                                                }
                                            }
                                        }                                      
                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                            // If the host is not a HostObject, the as cast passes null to the
                            // extractor.
                            frameLayerM.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, false);
                            frameLayerM.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, true);
                        }
                        else
                        {
                            // A layer that has total frames but no extracted members is marked
                            // virtual and still gets its parts.
                            frameLayerM.IsVirtual = true;
                            frameLayerM.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, false);
                            frameLayerM.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, true);
                        }

                    }
                    // This check runs for every framed layer after the block above. Under a
                    // layer-cutting saw type it is the only source of parts. With a CLTPanel
                    // export and any other saw type, it extracts again the parts already set above
                    // and stores the new results.
                    if (Core.SawType == CncType.CUT_LAYERS || Core.SawType == CncType.CUT_LAYERS_WITH6MILLING ||
                        layeredHost.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers == ExporteLayersType.CLTPanel)
                    {
                        frameLayerM.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, false);
                        frameLayerM.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, true);
                    }
                }
                else
                {
                    // A layer without total frames gets parts only: no members, no connectors, and
                    // no virtual flag.
                    frameLayerM.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, false);
                    frameLayerM.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject, frameLayerM.CompoundLayerStructureInfo, true);
                }
            }
        }
    }
}
