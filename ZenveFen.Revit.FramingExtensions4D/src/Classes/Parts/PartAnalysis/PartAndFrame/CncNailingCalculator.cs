/*
 * Builds and orders CNC nailing curves for the sheathing layers of framed hosts, either drawing
 * them in the model or returning them for export. Sheathing layers are split into an exterior
 * group (which also holds core-boundary layers and is reversed) and an interior group, and each
 * group is numbered from 1. That number and a CncNailingConfiguration form a
 * CurrentCncNailingConfiguration, which NailingAnalysis uses to find the parts and nailing sources
 * of one layer. GetNailingCurvesSorted then orients and orders the curves for each part. Every
 * method swallows exceptions and returns whatever it has built so far, or an empty or default
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Utilities;
 



namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
   /// <summary>
   /// Stateless helpers; every call builds its own grouping, configuration and NailingAnalysis, so
   /// calls may be made in any order.
   /// </summary>
   public static class CncNailingCalculator
    {
        /// <summary>
        /// Lets the user pick studs or hosts, then draws nailing lines for every sheathing layer of
        /// each selected host. An exception stops all remaining work, yet the method still returns
        /// Succeeded.
        /// </summary>
        public static Result PromptToDrawNailingLines(UIDocument uiDoc)
        {
            try
            {
              var hostsAndFrames=  FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false);
             
              foreach (var wallsAndFrame in hostsAndFrames)
              {
                  var sheatingLayersVm = FrameAssemblyUtilities.GetSheathingLayers(wallsAndFrame.FrameHost);
                  // Hosts with no sheathing layers produce nothing.
                  if (sheatingLayersVm.Any() == false)
                  {
                      continue;
                  }
                  // Used by FindInType to resolve each view-model layer to the matching compound
                  // structure layer of the parent host.
                  var layersFromCoreToOutside = HostObjectProfileUtilities.GetAllLayers(wallsAndFrame.FrameHost.ParentHost);
                  // Core-boundary layers are numbered with the exterior group, not the interior
                  // one.
                  var exterior = sheatingLayersVm.FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
                  exterior.Reverse(); // In this case first layer in Revit is actually internal and we want closest to case layer to be the 1st
                  var interior = sheatingLayersVm.FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);
                  // The configuration repository is fetched once per host and reused for the
                  // layers of both groups.
                  var nailingConfigRepo = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
                  for (int i=0; i<exterior.Count; i++)
                  {
                      var extLayer = exterior[i];
                       var config = GetNailingConfig(nailingConfigRepo, extLayer);
                       // Layer numbers are 1-based: the second entry of the reversed exterior list
                       // gets 2, and GetOffset passes that number to the configuration.
                       var currentConfig = GetCncNailingConfig(config,i+1);
                       var nailingAnalysis = new NailingAnalysis(currentConfig);
                       nailingAnalysis.DrawNailingLines(wallsAndFrame.FrameHost, extLayer.FindInType(layersFromCoreToOutside,uiDoc.Document, -1));
                  }
                  // Numbering restarts at 1, so the first interior layer and the first exterior
                  // layer share layer number 1.
                  for (int i=0; i<interior.Count; i++)
                  {
                      var extLayer = interior[i];
                     var config = GetNailingConfig(nailingConfigRepo, extLayer);
                     var currentConfig = GetCncNailingConfig(config,i+1);
                      var nailingAnalysis = new NailingAnalysis(currentConfig);
                      nailingAnalysis.DrawNailingLines(wallsAndFrame.FrameHost, extLayer.FindInType(layersFromCoreToOutside,uiDoc.Document, -1));
                  }
                  
              }
            }
            catch { }
            return Result.Succeeded;
        }

        /// <summary>
        /// Starts from a fresh InitNew configuration and replaces it with the stored
        /// CncNailingSettings only when the repository returns a configuration. A null result or an
        /// exception leaves the fresh one.
        /// </summary>
        public static CncNailingConfiguration GetNailingConfig(PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingSettingsConfigurationRepository, HostObjectLayerConfigVM sheathingLayer)
        {
            CncNailingConfiguration config = CncNailingConfiguration.InitNew(); 
            try
            {
                var res = sheathingSettingsConfigurationRepository.GetConfiguration(sheathingLayer);
                if (res != null)
                {
                    config = res.CncNailingSettings;
                }
                    
            }
            catch { }

            return config;
        }

        /// <summary>
        /// Returns the nailing curves of one layer, each part's curves sorted on their own and
        /// appended in part order. If the host or the layer is null, or the host has no sheathing
        /// layers, the result is an empty list and currentLayerConfig stays null. A null
        /// cncNailingConfig falls back to the repository default inside GetLayerPartsNailingInfos.
        /// </summary>
        public static List<NailingCurve> Export(CompoundStructureLayerInfo layerToCalculate, FramingHost frameHost, out CurrentCncNailingConfiguration currentLayerConfig, CncNailingConfiguration cncNailingConfig =null, IFilter<Element> nailingElementsFiltering=null, IFilter<Element> partsElementsFiltering=null)
        {

            List<NailingCurve> nailingCurves = new List<NailingCurve>();
            currentLayerConfig = null;
            try
            {
                if (frameHost is null || layerToCalculate is null)
                {
                    return nailingCurves;
                }

                var sheetingLayersVm = FrameAssemblyUtilities.GetSheathingLayers(frameHost);
                if (sheetingLayersVm.Any()==false)
                {
                    return nailingCurves;
                }
                var layersInOrder = GetLayerPartsNailingInfos(sheetingLayersVm, layerToCalculate, frameHost, out currentLayerConfig, cncNailingConfig);
                // An EmptyFilter counts as no filter. Nailing sources whose element belongs to the
                // filter are removed, so this filter names what to exclude.
                if (nailingElementsFiltering != null && nailingElementsFiltering is EmptyFilter<Element> == false)
                {
                    foreach (var layer in layersInOrder)
                    {
                        layer.PartNailingSources?.RemoveAll(x => nailingElementsFiltering.Belongs(x.Element));
                    }
                }

                if (partsElementsFiltering!=null && partsElementsFiltering is EmptyFilter<Element> == false)
                {
                    // Unlike the filter above, this removes whole parts together with all of their
                    // nailing sources.
                    layersInOrder.RemoveAll(x => partsElementsFiltering.Belongs(x.PartInfo.Part));
                }


                foreach (var layer in layersInOrder)
                {
                    // Curves are sorted within each part only, so the result is not ordered across
                    // parts.
                    nailingCurves.AddRange(GetNailingCurvesSorted(layer, frameHost));
                }

 

            }
            catch{ }
            return nailingCurves;
        }



        /// <summary>
        /// lines are oriented by they are going from left-> right and bottom-> up. 
        /// </summary>
        public static List<NailingCurve> GetNailingCurvesSorted(this PartNailingInfo partAndnailingCurves, FramingHost frameHost)
        {
            // Rewrites the curves in each source's NailingCurves list in place, so callers see the
            // re-oriented curves afterwards.
            List<NailingCurve> nailingLines = new List<NailingCurve>();
            try
            {
                List<NailingCurve> nailingsVertical = new List<NailingCurve>();
                List<NailingCurve> nailingsHorizontal = new List<NailingCurve>();
                List<NailingCurve> nailingsInclined = new List<NailingCurve>();

                // Sort key comparer for curve start points, built from the host's left-to-right
                // and bottom-to-top directions.
                var comparer = new XYZ_ByMultipleDirectionComparer(frameHost.Fv.LeftToRight,frameHost.Fv.BottomToTop, null);
                // go through each part
                foreach (var nailingSource in partAndnailingCurves.PartNailingSources)
                {
                    // Each part face should be nailed separately, because different faces can have different nailing programs etc.
                    for (int i = 0; i < nailingSource.NailingCurves.Count; i++)
                    {
                        XYZ curveVec = nailingSource.NailingCurves[i].GetVectorOfCurve();
                        // A zero dot product with LeftToRight means the curve runs across it, that
                        // is vertically. A curve perpendicular to both directions counts as
                        // vertical and horizontal at once and is added to two lists.
                        var isVertical = curveVec.DotProduct(frameHost.Fv.LeftToRight).IsDoublesEqual(0);
                        var isHorizontal = curveVec.DotProduct(frameHost.Fv.BottomToTop).IsDoublesEqual(0);
                        var isInclined = !isVertical && !isHorizontal;

                        if (isVertical)
                        {
                            // Vertical curves are turned to run bottom-to-top. Horizontal and
                            // inclined curves are turned to run left-to-right, so every start
                            // point is the left or bottom end.
                            nailingSource.NailingCurves[i] = nailingSource.NailingCurves[i].MakeCurveGoDirection(frameHost.Fv.BottomToTop);
                        }
                        else
                        {
                            nailingSource.NailingCurves[i] = nailingSource.NailingCurves[i].MakeCurveGoDirection(frameHost.Fv.LeftToRight);
                        }

                        // The spacing type depends only on the source's edge, so every curve of
                        // one source gets the same type.
                        var nailingSpacingType = DefineNailingSpacingByEgde(nailingSource);

                        // Curves found vertical go into nailingsHorizontal, and horizontal ones
                        // into nailingsVertical. The output therefore starts with horizontal and
                        // inclined curves and ends with vertical ones.
                        if (isVertical)
                        {
                            nailingsHorizontal.Add(new NailingCurve(nailingSource.NailingCurves[i],nailingSpacingType));
                        }

                        if (isHorizontal)
                        {
                            nailingsVertical.Add(new NailingCurve(nailingSource.NailingCurves[i],nailingSpacingType));
                        }

                        if (isInclined)
                        {
                            nailingsInclined.Add(new NailingCurve(nailingSource.NailingCurves[i],nailingSpacingType)); // Fot tapered walls
                        }
                    }
                }

                // Inclined curves are merged into the first list and sorted together with it.
                nailingsVertical.AddRange(nailingsInclined);
                // Ordered by start point, which after re-orientation is the left or bottom end of
                // each curve.
                nailingsVertical = nailingsVertical.OrderBy(x=>CurveUtils.GetEndPoint(x.C, 0), comparer).ToList();
                nailingsHorizontal = nailingsHorizontal.OrderBy(x=>CurveUtils.GetEndPoint(x.C, 0),comparer).ToList();
                nailingLines = new List<NailingCurve>();
                nailingLines.AddRange(nailingsVertical);
                nailingLines.AddRange(nailingsHorizontal);
            }
            catch
            { }
            return nailingLines;


        }

        /// <summary>
        /// Side edges and inner-loop edges get exterior spacing. A null EdgeInfo, any other edge
        /// position or an exception keeps interior spacing.
        /// </summary>
        private static NailingLineOffsetType DefineNailingSpacingByEgde(PartNailingSource nailingSource)
        {
            var nailingSpacingType = NailingLineOffsetType.NailingSpacingInterior;
            try
            {
                if (nailingSource.EdgeInfo!=null)
                {
                    switch (nailingSource.EdgeInfo.EdgePositionByProfile)
                    {
                        case PartEdgePosition.SideEdge:
                        case PartEdgePosition.InnerLoopEdge:
                            nailingSpacingType = NailingLineOffsetType.NailingSpacingExterior;
                            break;
                    }
                }
            }
            catch{ }
            return nailingSpacingType;
        }


        /// <summary>
        /// Uses the same grouping and 1-based numbering as PromptToDrawNailingLines and analyses
        /// only the layer that LayerComparer matches. With no match the result is empty and
        /// currentLayerConfig is null. If several layers match, the last one wins, and interior
        /// layers are checked after exterior ones.
        /// </summary>
        private static List<PartNailingInfo> GetLayerPartsNailingInfos(List<HostObjectLayerConfigVM> sheetingLayersVm, CompoundStructureLayerInfo layerToCalculate, FramingHost frameHost, out CurrentCncNailingConfiguration currentLayerConfig,CncNailingConfiguration cncNailingConfig=null)
        {
            currentLayerConfig = null;
            List<PartNailingInfo> res = new List<PartNailingInfo>();
            try
            {
                var exterior = sheetingLayersVm.FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
                exterior.Reverse(); // In this case first layer in Revit is actually internal and we want closest to case layer to be the 1st
                var interior = sheetingLayersVm.FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);

                if (cncNailingConfig is null)
                {
                    // Without a caller-supplied configuration, the static default from the
                    // settings repository is used.
                    var cfg = CncNailingSettingsConfigurationRepository.GetDefaultConfigStatic();
                    cncNailingConfig = cfg.CncNailingSettings;
                }

                for (var index = 0; index < exterior.Count; index++)
                {
                    var layer = exterior[index];
                    if (LayerComparer.IsEqual(frameHost.Document, layer, layerToCalculate))
                    {
                        currentLayerConfig = GetCncNailingConfig(cncNailingConfig, index + 1);

                        res = new NailingAnalysis(currentLayerConfig).Export(frameHost, layerToCalculate);
                    }
                }

                for (var index = 0; index < interior.Count; index++)
                {
                    var layer = interior[index];

                    if (LayerComparer.IsEqual(frameHost.Document, layer, layerToCalculate))
                    {
                        currentLayerConfig = GetCncNailingConfig(cncNailingConfig, index + 1);

                        res = new NailingAnalysis(currentLayerConfig).Export(frameHost, layerToCalculate);
                    }
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Wraps a configuration and a 1-based layer number; the number picks the layer-specific
        /// offsets in GetOffset.
        /// </summary>
        public static CurrentCncNailingConfiguration GetCncNailingConfig(CncNailingConfiguration cncConfig, int layerIndexFromCoreToOutside)
        {
            return new CurrentCncNailingConfiguration(cncConfig, layerIndexFromCoreToOutside);
        }


    }

    /// <summary>
    /// Pairs a nailing configuration with the sheathing layer number whose settings should apply.
    /// </summary>
    public class CurrentCncNailingConfiguration
    {
        public int SheathingLayerNumber => _sheathingLayerNumber; //  defines which settings we should apply.
        public CncNailingConfiguration NailingConfiguration => _nailingConfiguration;
        CncNailingConfiguration _nailingConfiguration=null;
        int _sheathingLayerNumber = 1; 
        public CurrentCncNailingConfiguration(CncNailingConfiguration nailingConfiguration, int sheathingLayerNumber)
        {
            _nailingConfiguration = nailingConfiguration;
            _sheathingLayerNumber = sheathingLayerNumber;
        }

        /// <summary>
        /// Returns 0 when no configuration is set. Otherwise the offset for this type is looked up
        /// for this layer number.
        /// </summary>
        public double GetOffset(NailingLineOffsetType offsetType)
        {
            if (_nailingConfiguration !=null)
            {
                return _nailingConfiguration.GetOffset(offsetType,this._sheathingLayerNumber);
            }
            return 0;
        }
    }
}
