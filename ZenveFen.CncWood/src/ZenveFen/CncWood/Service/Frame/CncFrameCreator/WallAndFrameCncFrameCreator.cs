/*
 * Builds CncFrame structures from the selected wall-and-frame entries and fills each layer with
 * its framing members, connectors, pads and parts. CreateCncFrameStructure walks the selection,
 * reports progress, creates one CncFrame per entry and passes each non-null result to
 * CollectFrameLayersMembers. That method combines the injected delegates and connector factory
 * with the global Core.SawType and the export configuration to decide, layer by layer, which lists
 * are collected. Optional lookups that throw are skipped silently, and the layer keeps whatever
 * values it already had.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Utilities;
using ZenveFen.CncWood.ExporterConfiguration;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator {
  public class WallAndFrameCncFrameCreator : ICncFrameStructureFactory<WallAndFrames> {
    FrameAnalyzerConfiguration _frameAnalyzerConfig;

    /// <summary>
    /// Given the document, a layer's total frames and the material type, returns the members stored
    /// in LayerElements.
    /// </summary>
    public Func<Document, List<TotalFrame>, StructuralMaterialType, List<Element>> TotalFrameMembersExtractor { get; set; }
    /// <summary>
    /// Called with a host, a layer's structure info and a flag: false fills LayerParts and true
    /// fills LayerPartsWithExcluded.
    /// </summary>
    public Func<HostObject, CompoundStructureLayerInfo, bool, List<Part>> LayerPartsExtractor { get; set; }


    public IFactory<IValueProvider<Document, List<Element>>, FrameLayerM>
      StructuralConnectorCollectorForFrameElementsFactory { get; set; }

    public WallAndFrameCncFrameCreator( FrameAnalyzerConfiguration frameAnalyzerConfig,
      StructuralMaterialType materialType,
        Func<Document, List<TotalFrame>, StructuralMaterialType, List<Element>> totalFrameMembersExtractor,
      Func<HostObject, CompoundStructureLayerInfo, bool, List<Part>> layerPartsExtractor,
      IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory) {
      _frameAnalyzerConfig = frameAnalyzerConfig;
      _materialType = materialType;
      TotalFrameMembersExtractor = totalFrameMembersExtractor;
      StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
      LayerPartsExtractor = layerPartsExtractor;
    }

    /// <summary>
    /// The Wood initializer is replaced by the constructor, which always assigns the passed
    /// material type.
    /// </summary>
    StructuralMaterialType _materialType = StructuralMaterialType.Wood;
    public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<WallAndFrames> selectedFrames) {
      List<CncFrame> res = new List<CncFrame>();
      // A null or empty selection returns an empty list and sets no status.
      if (!CollectionUtils.IsNullOrEmptyIList(selectedFrames)) {
        var ind = 0;
        foreach (var hostWithFrames in selectedFrames) {
          // ++ind makes the counter 1-based, so the first of five entries reports 1 of 5, together
          // with the parent host's integer id.
          ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++ind, selectedFrames.Count, hostWithFrames.FrameHost.ParentHost.Id.IntegerValue));
          var layeredHost = CncFrame.CreateCncFrameStructure(docH, hostWithFrames);
          // Entries for which no CncFrame is created are skipped and do not appear in the result.
          if (layeredHost != null) {
            CollectFrameLayersMembers(layeredHost);
            res.Add(layeredHost);
          }
        }
        ProgressUtilities.SetStatus("");
      }

      return res;
    }

    private void CollectFrameLayersMembers(CncFrame layeredHost) {
      if (!CollectionUtils.IsNullOrEmptyIList(layeredHost.Layers)) {
        foreach (var layer in layeredHost.Layers) {
          if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerTotalFrames)) {
            // For the two complex-hole saw types this block is skipped, and the parts are set only
            // by the extraction further down.
            if (Core.SawType != CncType.AutomaticComplexHole && Core.SawType != CncType.AutomaticComplexHoleForCltPanel) {

              layer.LayerElements = TotalFrameMembersExtractor(layeredHost.HostElement.Document, layer.LayerTotalFrames, _materialType);
              if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerElements)) {

                #region если есть ????????????????
                // If the factory or the provider throws, LayerStrucutralConnectionElements keeps
                // its previous value.
                try {
                  var layerStrucutralConnectionElements = StructuralConnectorCollectorForFrameElementsFactory.Construct(layer);
                  layer.LayerStrucutralConnectionElements = layerStrucutralConnectionElements.Provide(layeredHost.HostElement.Document);
                }
                catch { }

                // Top pads are assigned before bottom pads, so the top pads stay set if the bottom
                // lookup throws.
                try {
                  layer.LayerTopPads = TotalFrameHelperUtils.GetFrameTopPadsWoodenNonEmptyMembers(
                      layeredHost.HostElement.Document, layer.LayerTotalFrames, _materialType);
                  layer.LayerBottomPads = TotalFrameHelperUtils.GetFrameBottomPadsWoodenNonEmptyMembers(
                      layeredHost.HostElement.Document, layer.LayerTotalFrames, _materialType);
                }
                catch { }

                #endregion

                #region если есть ????????????  соедениения стен по каркасу
                try {

                  HostObject host = layeredHost.HostElement as HostObject;
                  if (host != null) {
                    var hostLinkedStructuralConnectors
                      = FrameAssemblyUtilities.GetLinkedToWall<FamilyInstance>(
                              host,
                              layer.LayerElements,
                              layer.LayerElements.Cast<FamilyInstance>().ToList(),
                              BuiltInCategory.OST_StructuralFraming,
                              false);
                    if (!CollectionUtils.IsNullOrEmptyIList(hostLinkedStructuralConnectors)) {
                      // Linked members are added only when every returned item is a
                      // FamilyInstance, and an item is skipped if an element with the same
                      // UniqueId is already in the layer.
                      if (hostLinkedStructuralConnectors
                            .All(x => x is FamilyInstance)) {

                        foreach (var cn in hostLinkedStructuralConnectors) {
                          if (!layer.LayerElements.Any(e => e.UniqueId == cn.UniqueId)) {
                            layer.LayerElements.Add(cn);
                          }
                        }
                      }
                    }
                  }
                }
                catch {
                }

                #endregion

                layer.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject,
                    layer.CompoundLayerStructureInfo, false);
                layer.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject,
                   layer.CompoundLayerStructureInfo, true);
              }
              else {
                // A layer whose total frames yield no members is marked virtual but still gets
                // both part lists.
                layer.IsVirtual = true;
                layer.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject,
                    layer.CompoundLayerStructureInfo, false);
                layer.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject,
                   layer.CompoundLayerStructureInfo, true);
              }
            }
            // For ordinary saw types the parts are already set above, so the loop moves on unless
            // the export layers type is CLTPanel. A null configuration makes the null-conditional
            // chain yield null, which is not CLTPanel, so the loop also moves on.
            if (Core.SawType != CncType.AutomaticComplexHole && Core.SawType != CncType.AutomaticComplexHoleForCltPanel) {
              if (_frameAnalyzerConfig?.ExportConfig.FrameElementsConfig.ExportLayers != ExporteLayersType.CLTPanel) {
                continue;
              }
            }

            // Reached for the complex-hole saw types and for CLTPanel export; in the CLTPanel case
            // this replaces the parts extracted above.
            layer.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject,
             layer.CompoundLayerStructureInfo, false);
            layer.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject,
               layer.CompoundLayerStructureInfo, true);
          }
          else {
            // Layers without total frames still get both part lists.
            layer.LayerParts = LayerPartsExtractor(layeredHost.HostElement as HostObject,
                       layer.CompoundLayerStructureInfo, false);
            layer.LayerPartsWithExcluded = LayerPartsExtractor(layeredHost.HostElement as HostObject,
               layer.CompoundLayerStructureInfo, true);
          }
        }
      }
    }
  }
}
