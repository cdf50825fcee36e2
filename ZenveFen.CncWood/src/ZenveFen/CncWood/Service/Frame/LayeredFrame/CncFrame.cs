/*
 * Builds a layered frame model of a host element for CNC export, then trims its layers to what one
 * export should include. CreateCncFrameStructure either reads the host's compound-structure layers
 * and wraps each in a FrameLayerM, or wraps given elements and parts in a single main-frame layer.
 * FilterOutLayerByExportConfiguration then removes layers in place, first by export type and then
 * by minimal thickness. Layers reach back through ParentFrame for HostElement and the lazily built
 * FrameVectors, so HostElement must be set before either is first read. FrameAllParts and
 * CalculateThickness total whatever Layers holds when they are called.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ExportedFrameSetup;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ConfigurationType = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// Holds one frame's document, host, direction vectors and ordered layers; the filter method
    /// changes Layers in place rather than copying the frame.
    /// </summary>
    public class CncFrame
    {
        #region Fields

        /// <summary>
        /// Each layer created by FrameLayerM.CreateLayer copies this reference into its own DocH.
        /// </summary>
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// Decides how FrameVectors and each layer's planes and designation are worked out: View
        /// and FamilyInstance hosts get fixed axes and are treated as main frame.
        /// </summary>
        public Element HostElement { get; set; }
        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }

        private FrameVectors _frameVectors;

        /// <summary>
        /// Stейність направлявчих векторів для плоского прямокутника
        /// </summary>
        public FrameVectors FrameVectors
        {
            get
            {
                // Computed only while the field is null; if construction throws, the field stays
                // null and the next read tries again.
                if (_frameVectors == null)
                {
                    try
                    {
                        // A Truss host is passed to FramingHost through its Truss type; any other
                        // non-View host goes through the Element constructor below.
                        if (HostElement is Truss) //для ферм
                        {
                            _frameVectors = new FrameVectors(new FramingHost(HostElement as Truss));
                        }
                        else if (HostElement is View)
                        {
                            // View hosts get world axes: left to right along X, bottom to top
                            // along Y, normal along Z.
                            _frameVectors = new FrameVectors();
                            _frameVectors.BottomToTop = XYZ.BasisY;
                            _frameVectors.LeftToRight = XYZ.BasisX;
                            _frameVectors.Normal = XYZ.BasisZ;
                        }
                        else
                        {
                            _frameVectors = new FrameVectors(new FramingHost(HostElement));
                        }
                    }
                    catch
                    {
                    }
                }
                return _frameVectors;
            }
            set
            {
                _frameVectors = value;
            }
        }


        /// <summary>
        /// Порядок шарів відповідно із загально цками фрейму
        /// </summary>
        public List<FrameLayerM> Layers = new List<FrameLayerM>();

        public Transform RotationToXYZTransform { get; set; } = Transform.Identity;
        #endregion


        /// <summary>
        /// Інформація
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo FrameHostConfig { get; set; }

        #region Properties

        public List<XYZ> CornerPoints { get; set; }

        /// <summary>
        /// Всі елементи виявлені у конструкції фрейму
        /// </summary>
        public List<Element> FrameAllParts
        {
            get
            {
                // A new list is built on every read, with parts concatenated in layer order;
                // layers with null or empty LayerParts add nothing, and a part listed in two
                // layers appears twice.
                var partsOfFrame = new List<Element>();
                try
                {
                    foreach (var layer in Layers)
                    {
                        if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerParts))
                        {
                            partsOfFrame.AddRange(layer.LayerParts);
                        }
                    }
                }
                catch
                {
                    // ignored
                }
                // If a layer read throws, the parts gathered before it are still returned.
                return partsOfFrame;
            }
        }
        #endregion

        /// <summary>
        /// Builds the frame from a framed host's ParentHost; the result can have no layers, and
        /// then FrameHostConfig stays unset.
        /// </summary>
        public static CncFrame CreateCncFrameStructure(DocumentContainer docH, WallAndFrames framedHost)
        {
            var cncFrame = new CncFrame();
            cncFrame.DocH = docH;
            cncFrame.HostElement = framedHost.FrameHost.ParentHost;
            // The static flag is set to true only for the GetAllLayers call and is set to false
            // straight after it.
            HostObjectProfileUtilities.IsFramingTool = true;
            List<CompoundStructureLayerInfo> layersInfos = HostObjectProfileUtilities.GetAllLayers(framedHost.FrameHost.ParentHost);
            HostObjectProfileUtilities.IsFramingTool = false;
            if (!CollectionUtils.IsNullOrEmptyIList(layersInfos))
            {
                // Reverses in place, so Layers ends up in the opposite order to the one
                // GetAllLayers returns; for example A, B, C becomes C, B, A, minus any layers
                // dropped below.
                layersInfos.Reverse();

                var hostObjAttr = framedHost.FrameHost.ParentHost.GetHostObjectType();

                // Fetched once and shared by every layer's config lookup.
                cncFrame.FrameHostConfig = 
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjAttr);

                foreach (var compStructLayerInfo in layersInfos)
                {
                    var layer =
                        FrameLayerM.CreateLayer(
                            cncFrame,
                            framedHost.FrameHost,
                            compStructLayerInfo, 
                            cncFrame.FrameHostConfig);

                    // Reading LayerDesignation here runs DefineLayerType; layers that resolve to
                    // Invalid, such as one with no matching config entry and no recognised frame
                    // config type, are left out.
                    if (layer != null)
                    {
                        if (layer.LayerDesignation != LayerDesignationType.Invalid)
                        {
                            cncFrame.Layers.Add(layer);
                        }
                    }
                }
            }
            return cncFrame;
        }
        
        /// <summary>
        /// Mutates frame.Layers and returns the same instance; an enum value with no case below
        /// removes nothing by type.
        /// </summary>
        public static CncFrame FilterOutLayerByExportConfiguration(
            CncFrame frame, 
            FrameElementsConfiguration frameExportConfig, 
            ExporteLayersType layerTypes)
        {
            switch (layerTypes)
            {
                // Keeps main-frame layers and also any layer whose frames config type is
                // NailerHorizontalWithDoubleStud, whatever its designation.
                case ExporteLayersType.MainFrame:
                    frame.Layers.RemoveAll(
                        x => 
                        x.LayerDesignation != LayerDesignationType.MainFrame
                        && x.FramesConfigType != ConfigurationType.NailerHorizontalWithDoubleStud);
                    break;

                case ExporteLayersType.CLTPanel:
                    frame.Layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame);
                    break;

                // The MainFrame test comes first, so main-frame layers are kept without reading
                // CompoundLayerStructureInfo, which the element-based overload leaves null; other
                // layers are kept only if they are exterior to the core.
                case ExporteLayersType.MainFrameAndExternalLayers:
                    frame.Layers.RemoveAll(
                        x =>
                        x.LayerDesignation != LayerDesignationType.MainFrame 
                        && x.CompoundLayerStructureInfo.IsExteriorFromCore == false);
                    break;

                // As the exterior case, but siding layers are removed even when they lie outside
                // the core.
                case ExporteLayersType.MainFrameAndExternalLayersWithoutSiding:
                    frame.Layers.RemoveAll(
                        x => 
                        (x.LayerDesignation != LayerDesignationType.MainFrame 
                        && x.CompoundLayerStructureInfo.IsExteriorFromCore == false) 
                        || x.LayerDesignation == LayerDesignationType.HorizontalSiding
                        || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                    break;

                // Keeps main-frame layers and layers that are not exterior to the core.
                case ExporteLayersType.MainFrameAndInternalLayers:
                    frame.Layers.RemoveAll(
                        x => 
                        x.LayerDesignation != LayerDesignationType.MainFrame 
                        && x.CompoundLayerStructureInfo.IsExteriorFromCore);
                    break;

                case ExporteLayersType.MainFrameAndInternalLayersWithoutSiding:
                    frame.Layers.RemoveAll(
                        x =>
                        (x.LayerDesignation != LayerDesignationType.MainFrame 
                        && x.CompoundLayerStructureInfo.IsExteriorFromCore) 
                        || x.LayerDesignation == LayerDesignationType.HorizontalSiding
                        || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                    break;

                // Only siding layers are removed; all other layers stay whatever side of the core
                // they are on.
                case ExporteLayersType.MainFrameAndExternalAndInternalLayersWithoutSiding:
                    frame.Layers.RemoveAll(
                        x =>
                        x.LayerDesignation == LayerDesignationType.HorizontalSiding 
                        || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                    break;

                case ExporteLayersType.SheetingPanels:
                    frame.Layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.Sheathing);
                    break;

                case ExporteLayersType.PanelingPanels:
                    frame.Layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.Panel);
                    break;

                // No removal by type; the thickness filter below still applies.
                case ExporteLayersType.All:
                    break;
            }

            // filter by conf && min thickness
            if (frameExportConfig != null)
            {
                // Runs after the type filter for every export type; a layer is dropped only when
                // its compound layer exists and its Width is below the minimum, so with a minimum
                // of 0.05 a 0.03 layer goes and a layer without compound info stays.
                frame.Layers.RemoveAll(x =>
                    x.CompoundLayerStructureInfo != null &&
                    x.CompoundLayerStructureInfo.Layer != null &&
                    x.CompoundLayerStructureInfo.Layer.Width < frameExportConfig.MinimalLayerThickness);
            }

            return frame;
        }

        /// <summary>
        /// Makes a frame with a single main-frame layer from the given elements and parts; that
        /// layer has no compound info, so CalculateThickness returns 0 for it.
        /// </summary>
        public static CncFrame CreateCncFrameStructure(DocumentContainer docH, Element host, List<Element> frameElements, List<Part> frameParts)
        {
            var cncFrame = new CncFrame();
            cncFrame.DocH = docH;
            cncFrame.HostElement = host;

            var layer = FrameLayerM.CreateLayer(cncFrame, frameElements, frameParts);

            if (layer != null)
            {
                cncFrame.Layers.Add(layer);
            }

            return cncFrame;
        }


        /// <summary>
        ///     Розрахунок товщини фрейму
        /// </summary>
        /// <returns></returns>
        public double CalculateThickness()
        {
            // Sums the widths of the layers left in Layers, counting 0 for any layer without
            // compound info or layer; widths 0.04, 0.5 and 0.02 give 0.56.
            var thickness = 0.0;
            foreach (var layer in Layers)
            {
                thickness += layer.CompoundLayerStructureInfo?.Layer?.Width ?? 0.0;
            }
            return thickness;
        }
    }
}
