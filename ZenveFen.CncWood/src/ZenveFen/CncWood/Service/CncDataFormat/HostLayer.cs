/*
 * Describes one layer of a framed host: its compound-structure layer, frame configuration, frames,
 * components, operations and the planes PI and PE. The layer designation is worked out lazily. A
 * membrane function is checked first, then FramesConfigType, then LayerTypeFromConfig, and the
 * result is cached. GetLayerComment builds a readable label through a similar fallback chain. A
 * static factory builds a layer holding one panel component from bounding-plane corners, and
 * DublicateMainInfo copies the descriptive state without the components.
 */
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CncWood.Utils;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class HostLayer
    {
        /// <summary>
        /// Defaults to NONE, which matches no case, so the label and designation fall through to
        /// LayerTypeFromConfig. When set, it takes precedence over LayerTypeFromConfig in both
        /// GetLayerComment and DefineLayerType, unless onlyByConfig is true.
        /// </summary>
        public Config.ConfigurationType FramesConfigType = Config.ConfigurationType.NONE;
        public CompoundStructureLayerInfo CompoundLayerInfo { get; set; }
        public bool IsExteriorFromCore { get; set; }
        public int RecalculatedLayerIndex { get; set; }

        public int LayerIndex { get; set; }

        public bool IsMain
        {
            get { return FramesConfigType == Config.ConfigurationType.Wood; }
        }

        public List<TotalFrame> LayerFramesInfo { get; set; }
        public IParsedLayer ParsedLayer { get; set; }
        public List<Component> Components { get; set; }

        /// <summary>
        /// The getter replaces a null list with a new empty one, so reading this property never
        /// yields null even after it is set to null.
        /// </summary>
        public List<ComponentOperation> Operations
        {
            get
            {
                if (_operations == null)
                    _operations = new List<ComponentOperation>();
                return _operations;
            }
            set
            {
                _operations = value;
            }
        }

        public Autodesk.Revit.DB.Plane PI { get; set; }

        public Autodesk.Revit.DB.Plane PE { get; set; }

        LayerDesignationType _hostLayerType = LayerDesignationType.Unknown;
        /// <summary>
        /// Unknown acts as the "not yet computed" marker. DefineLayerType never returns Unknown, so
        /// the first read caches a value. Later changes to FramesConfigType, LayerTypeFromConfig or
        /// CompoundLayerInfo are not seen until this is set back to Unknown.
        /// </summary>
        public LayerDesignationType LayerType
        {
            get
            {
                if (_hostLayerType == LayerDesignationType.Unknown)
                    _hostLayerType = DefineLayerType();
                return _hostLayerType;
            }
            set
            {
                _hostLayerType = value;
            }
        }

        LayerDesignationType _hostLayerTypeByConfig = LayerDesignationType.Unknown;
        /// <summary>
        /// Works like LayerType but computes with onlyByConfig set, so FramesConfigType is ignored
        /// and only the membrane check and LayerTypeFromConfig decide. Its cache is separate from
        /// LayerType.
        /// </summary>
        public LayerDesignationType LayerTypeByConfig
        {
            get
            {
                if (_hostLayerTypeByConfig == LayerDesignationType.Unknown)
                    _hostLayerTypeByConfig = DefineLayerType(true);
                return _hostLayerTypeByConfig;
            }
            set
            {
                _hostLayerTypeByConfig = value;
            }
        }

        public bool IsVirtualLayer
        {
            get
            {
                // A null CompoundLayerInfo gives false, and any exception from IsVirtualLayer is
                // also treated as not virtual.
                try
                {
                    return CompoundLayerInfo?.IsVirtualLayer() ?? false;
                }
                catch
                {
                }
                return false;
            }
        }

        public override string ToString()
        {
            return GetLayerComment();
        }

        /// <summary>
        /// Tries each source in turn until one gives a non-blank text: the nailers-marking
        /// designation, then FramesConfigType, then LayerTypeFromConfig, then the Revit layer
        /// function name, then "Layer N" using RecalculatedLayerIndex. For example, with
        /// FramesConfigType NONE and LayerTypeFromConfig Paneling it returns "Paneling". Any
        /// exception makes it return an empty string.
        /// </summary>
        public string GetLayerComment()
        {
            try
            {
                string result = "";
                // Reading LayerType here may compute and cache the designation as a side effect.
                if (LayerType == LayerDesignationType.NailersMarking)
                    result = "Marking of Nailers";

                if (string.IsNullOrWhiteSpace(result))
                {
                    switch (FramesConfigType)
                    {
                        case Config.ConfigurationType.SecondaryFrame:
                            result = "Secondary Frame";
                            break;

                        case Config.ConfigurationType.Wood:
                            result = "Main Frame";
                            break;

                        case Config.ConfigurationType.HorizontalNailer:
                            result = "Horizontal Nailers";
                            break;

                        case Config.ConfigurationType.WoodNailer:
                            result = "Vertical Nailers";
                            break;

                        case Config.ConfigurationType.Siding:
                            result = "Horizontal Sidings";
                            break;

                        case Config.ConfigurationType.VerticalSiding:
                            result = "Vertical Sidings";
                            break;
                    }
                }

                if (string.IsNullOrWhiteSpace(result))
                {
                    switch (LayerTypeFromConfig)
                    {
                        // Panel and Sheathing frame types share the "Sheathing" label, which
                        // matches how DefineLayerType maps both to Sheathing.
                        case FrameLayerType.Panel:
                        case FrameLayerType.Sheathing:
                            result = "Sheathing";
                            break;

                        case FrameLayerType.Paneling:
                            result = "Paneling";
                            break;

                        case FrameLayerType.SecondaryFrame:
                            result = "Secondary Frame";
                            break;

                        case FrameLayerType.Frame:
                            result = "Main Frame";
                            break;

                        case FrameLayerType.HorizontalNailer:
                            result = "Horizontal Nailers";
                            break;

                        case FrameLayerType.Nailer:
                            result = "Vertical Nailers";
                            break;

                        case FrameLayerType.Siding:
                            result = "Horizontal Sidings";
                            break;

                        case FrameLayerType.VerticalSiding:
                            result = "Vertical Sidings";
                            break;
                    }
                }

                if (string.IsNullOrWhiteSpace(result))
                {
                    // Only reached when neither configuration value matched, so the Revit
                    // MaterialFunctionAssignment name, such as "Structure", becomes the label.
                    if (CompoundLayerInfo != null && CompoundLayerInfo.Layer != null)
                        result = CompoundLayerInfo.Layer.Function.ToString();
                }

                if (string.IsNullOrWhiteSpace(result))
                    result = string.Format("Layer {0}", RecalculatedLayerIndex);

                return result;
            }
            catch
            {
            }
            return "";
        }

        public FrameLayerType LayerTypeFromConfig;

        /// <summary>
        /// A membrane function always wins, even when onlyByConfig is true. Errors while reading
        /// the compound layer are ignored so the configuration checks still run.
        /// </summary>
        public LayerDesignationType DefineLayerType(bool onlyByConfig = false)
        {
            try
            {
                if (CompoundLayerInfo != null && CompoundLayerInfo.Layer != null)
                {
                    if (CompoundLayerInfo.Layer.Function == MaterialFunctionAssignment.Membrane)
                        return LayerDesignationType.Membrane;
                }
            }
            catch
            {
            }

            if (!onlyByConfig)
            {
                switch (FramesConfigType)
                {
                    case Config.ConfigurationType.SecondaryFrame:
                        return LayerDesignationType.SecondaryFrame;

                    case Config.ConfigurationType.Wood:
                        return LayerDesignationType.MainFrame;

                    case Config.ConfigurationType.HorizontalNailer:
                        return LayerDesignationType.HorizontalNailer;

                    case Config.ConfigurationType.WoodNailer:
                        return LayerDesignationType.VerticalNailer;

                    case Config.ConfigurationType.Siding:
                        return LayerDesignationType.HorizontalSiding;

                    case Config.ConfigurationType.VerticalSiding:
                        return LayerDesignationType.VerticalSiding;
                }
            }

            switch (LayerTypeFromConfig)
            {
                case FrameLayerType.Panel:
                case FrameLayerType.Sheathing:
                    return LayerDesignationType.Sheathing;

                case FrameLayerType.Paneling:
                    // Paneling maps to Panel, while the Panel frame type maps to Sheathing.
                    return LayerDesignationType.Panel;

                case FrameLayerType.SecondaryFrame:
                    return LayerDesignationType.SecondaryFrame;

                case FrameLayerType.Frame:
                    return LayerDesignationType.MainFrame;

                case FrameLayerType.HorizontalNailer:
                    return LayerDesignationType.HorizontalNailer;

                case FrameLayerType.Nailer:
                    return LayerDesignationType.VerticalNailer;

                case FrameLayerType.Siding:
                    return LayerDesignationType.HorizontalSiding;

                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
            }

            // Returns Invalid rather than Unknown when nothing matches, so the lazy properties
            // cache the result and do not recompute it on each read.
            return LayerDesignationType.Invalid;
        }

        /// <summary>
        /// True for the frame, nailer, siding, panel and sheathing designations. Membrane, Invalid,
        /// NailersMarking and any other value give false.
        /// </summary>
        public bool IsPanel()
        {
            LayerDesignationType layerType = LayerType;
            switch (layerType)
            {
                case LayerDesignationType.VerticalNailer:
                case LayerDesignationType.VerticalSiding:
                case LayerDesignationType.HorizontalNailer:
                case LayerDesignationType.HorizontalSiding:
                case LayerDesignationType.SecondaryFrame:
                case LayerDesignationType.MainFrame:
                case LayerDesignationType.Panel:
                case LayerDesignationType.Sheathing:
                    return true;
            }

            return false;
        }

        private List<ComponentOperation> _operations = new List<ComponentOperation>();

        /// <summary>
        /// True only when the designation is Sheathing or Panel. That covers the Panel, Sheathing
        /// and Paneling frame types when no FramesConfigType match comes first.
        /// </summary>
        public bool IsSheetingLayer()
        {
            LayerDesignationType layerType = LayerType;
            if (layerType == LayerDesignationType.Unknown && ParsedLayer != null)
                layerType = ParsedLayer.Layers[0].LayerDesignation;

            if (layerType == LayerDesignationType.Sheathing || layerType == LayerDesignationType.Panel)
                return true;

            return false;
        }

        /// <summary>
        /// Returns null when the layer plane gives no corner points. Otherwise it expects the
        /// points in the order bottom-left, top-left, top-right, bottom-right. Only PI is set on
        /// the new layer; PE stays null. The single panel gets the given index and a back reference
        /// to this layer through ParentLayer.
        /// </summary>
        public static HostLayer CreateLayerWithPanelComponentByBoundingPlanes(Document doc, BoundingPlanes BP, Plane layerPlane, string name, double lenght, double width, int componentIndex = 0, double layerThicness = 0, bool isExteriorFromCore = true)
        {
            HostLayer result = null;

            var boundingPlanes = BP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);

            if (boundingPlanes.IsNullOrEmptyIList() == false)
            {
                XYZ BL = boundingPlanes[0];
                XYZ TL = boundingPlanes[1];
                XYZ TR = boundingPlanes[2];
                XYZ BR = boundingPlanes[3];

                result = new HostLayer { PI = layerPlane };

                result.Components = new List<Component>();
                var panel = new Component();
                panel.Doc = doc;
                panel.TypeOfComponent = ComponentType.Panel;
                panel.Length = lenght;
                panel.Width = width;
                panel.Name = name;
                panel.Height = layerThicness;

                // The casts below require CornerPoints to be a BoundaryPoints instance; any other
                // type throws InvalidCastException. Each raw intersection point goes into the
                // BLP/BRP/BCP/TLP/TRP/TCP fields. The matching property instead gets that point
                // recalculated against the Left, Bottom and Back planes.
                var cornerPoint = panel.CornerPoints;

                ((BoundaryPoints)cornerPoint).BLP = BL;
                cornerPoint.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(doc, BL, BP.Left, BP.Bottom, BP.Back, false);

                ((BoundaryPoints)cornerPoint).BRP = BR;
                cornerPoint.BottomRight = ModelParsingUtils.RecalculatePointByPlanes(doc, BR, BP.Left, BP.Bottom, BP.Back, false);

                // The bottom-centre point is the midpoint of the bottom edge. For example, BL
                // (0,0,0) and BR (2,0,0) give BCP (1,0,0). The top centre is found the same way
                // from TL and TR.
                var bc_middlePoint = BL.GetMiddlePoint(BR);
                ((BoundaryPoints)cornerPoint).BCP = bc_middlePoint;
                cornerPoint.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(doc, bc_middlePoint, BP.Left, BP.Bottom, BP.Back, false);

                ((BoundaryPoints)cornerPoint).TLP = TL;
                cornerPoint.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(doc, TL, BP.Left, BP.Bottom, BP.Back, false);

                ((BoundaryPoints)cornerPoint).TRP = TR;
                cornerPoint.TopRight = ModelParsingUtils.RecalculatePointByPlanes(doc, TR, BP.Left, BP.Bottom, BP.Back, false);

                var tc_middlePoint = TL.GetMiddlePoint(TR);
                ((BoundaryPoints)cornerPoint).TCP = tc_middlePoint;
                cornerPoint.TopCenter = ModelParsingUtils.RecalculatePointByPlanes(doc, tc_middlePoint, BP.Left, BP.Bottom, BP.Back, false);

                panel.IsExteriorFromCore = isExteriorFromCore;

                panel.index = componentIndex;
                panel.ParentLayer = result;
                result.Components.Add(panel);
            }
            return result;
        }

        /// <summary>
        /// LayerFramesInfo and Operations are copied into new lists, so adding or removing items on
        /// the copy leaves the source lists unchanged. The items themselves are shared. Components,
        /// LayerIndex and RecalculatedLayerIndex are not copied. Reading LayerType and
        /// LayerTypeByConfig here also computes and caches them on the source layer.
        /// </summary>
        public HostLayer DublicateMainInfo()
        {
            HostLayer result = new HostLayer
            {
                CompoundLayerInfo = CompoundLayerInfo,
                LayerTypeFromConfig = LayerTypeFromConfig,
                FramesConfigType = FramesConfigType,
                IsExteriorFromCore = IsExteriorFromCore,
                LayerFramesInfo = LayerFramesInfo?.Select(x => x).ToList(),
                ParsedLayer = ParsedLayer,
                Operations = Operations?.Select(x => x).ToList(),
                LayerType = LayerType,
                LayerTypeByConfig = LayerTypeByConfig,
                PI = PI,
                PE = PE
            };

            return result;
        }

    }
}
