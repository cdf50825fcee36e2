/*
 * Builds the in-memory description of one framed host for WUP CNC export. CreateComponents walks
 * the host's parsed layers, turns framed layers' beams into beam components and paneling layers'
 * sheets into panel components, and attaches operations such as nailing lines, siding trims,
 * blocked areas and grouped modules. DocH, FrameAnalyzerConfig, BP, CornerPoints and FrameLayers
 * must be set before that call, which appends to FrameLayers. Static helpers then merge several
 * analysed hosts into one by joining touching plates and shifting coordinates, move a whole frame
 * by its own size, and map beam faces to reference side numbers.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Besides the analysed layers, an instance carries the header line templates, each ending in a
    /// semicolon and some holding placeholders, and the panel extents lx, ly and lz;
    /// DublicateMainInfo copies the header and size state but not the layers.
    /// </summary>
    public class Wup
    {
        private DocumentContainer _docH;
        private string _drawingNumber;
        private string _productionSequence;
        /// <summary>
        /// Fixed header line; like the other header fields it can be replaced through its property,
        /// and DublicateMainInfo copies whatever value is current.
        /// </summary>
        private string _version = "VERSION 3.3;";
        /// <summary>
        /// Templates containing {0} are composite format strings that take one value in place of
        /// {0} when passed to string.Format; the lines without braces are complete as they stand.
        /// </summary>
        private string _orderNumber = "ANR {0};";
        private string _elementDesignation = "ELB {0};";
        private string _elementName = "ELN {0};";
        private string _elementViewExternal = "ELA EXTERNAL;";
        private string _elementViewInternal = "ELA INTERNAL;";
        /// <summary>
        /// Takes four values, {0} to {3}, when formatted.
        /// </summary>
        private string _elementDimensions = "ELM {0},{1},{2},{3};";
        private string _workpieceZeroPoint = "WNP BOTTOM LEFT;";
        /// <summary>
        /// Evaluated by the field initializer, so the date and time are fixed when the instance is
        /// constructed, not when the header is written; DublicateMainInfo carries this text over,
        /// so a duplicate keeps the original's timestamp. ToShortDateString and ToShortTimeString
        /// follow the current culture, so the text varies with the machine's regional settings.
        /// </summary>
        private string _exportDate = $"TXT Export date : {System.DateTime.Now.ToShortDateString()}, {System.DateTime.Now.ToShortTimeString() };";
        private string _exporterName = "TXT Created by CNC WEINMANN Wup Exporter;";
        private string _exportedFrom = "TXT Exported from: {0};";
        private string _projectName = "TXT Revit Project: {0};";





        /// <summary>
        /// One-value text template, formatted like the other {0} templates.
        /// </summary>
        private string _wallPanelName = "TXT Wall panel name: {0};";
        /// <summary>
        /// Read without null checks in CreateComponents, AnalyzeLayer, AnalyzeLayerByParts and
        /// TrimByCurves, so it must be assigned before CreateComponents; only the ExportModules
        /// test in CreateComponents tolerates a null chain.
        /// </summary>
        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }


        /// <summary>
        /// The constructor only uses its document argument to build the curve collector and does
        /// not store it here, so DocH has to be assigned separately; DublicateMainInfo does this in
        /// its initializer. DocH.Doc is used for element lookups and unit conversion throughout.
        /// </summary>
        public DocumentContainer DocH { get => _docH; set => _docH = value; }
        /// <summary>
        /// Bounding planes of this panel; paneling component sorting, sheet nailing lines and hole
        /// centres are measured against these, while beam component sorting uses the parsed host's
        /// own BP.
        /// </summary>
        public BoundingPlanes BP { get; set; }

        public string Version { get => _version; set => _version = value; }
        public string OrderNumber { get => _orderNumber; set => _orderNumber = value; }
        public string ElementDesignation { get => _elementDesignation; set => _elementDesignation = value; }
        public string ElementName { get => _elementName; set => _elementName = value; }
        public string HostName { get; set; }
        public string DrawingNumber { get => _drawingNumber; set => _drawingNumber = value; }
        public string ProductionSequence { get => _productionSequence; set => _productionSequence = value; }

        /*
        ELA EXTERNAL; – определяет наружную сторону элемента. 
        ELA INTERNAL; – определяет внутреннюю сторону элемента. 
        ANR {order number}; Порядковый номер заказа: {order number} – текстовая константа до 25 символов, позволяющая указать порядковый номер заказа
        ELB {element designation}; Обозначение элемента: {element designation} – текстовая константа до 25 символов, позволяющая указать обозначение элемента.
        ELN {name}; Имя элемента: {name} – текстовая константа до 25 символов, позволяющая указать имя элемента. 
        ELM {length},{width},{height}; Определение габаритов изделия, где: {length} длина изделия мм (точность до 1/10мм); {width} ширина изделия мм (точность до 1/10мм); {height} высота изделия мм  (точность до 1/10мм). 
        TXT {text}; Тестовая строка: {text} – текстовая константа до 80 знаков. 
        WNP BOTTOM LEFT; Начало системы координат изделия соответствует внутреннему левому углу верхней поверхности панели (при этом виде спереди панель расположена так, чтобы левая сторона была слева внизу). 
        VERSION 1.0; Версия описания (требуется актуализация файла). 
        */
        public string ElementViewExternal { get => _elementViewExternal; set => _elementViewExternal = value; }
        public string ElementViewInternal { get => _elementViewInternal; set => _elementViewInternal = value; }
        public string ElementDimensions { get => _elementDimensions; set => _elementDimensions = value; }
        public string PanelNameCombined { get; set; }
        /// <summary>
        /// CreateComponents sets lx and ly in Revit internal length units, feet, by dividing
        /// millimetre lengths by 304.8, and JoinMainFrame and TransformFrame convert them to
        /// millimetres only when shifting layer operations. JoinMainFrame grows the first frame's
        /// lx and ly, and TransformFrame negates both for DownAndToLeft.
        /// </summary>
        public double lx { get; set; }
        public double ly { get; set; }
        public double lz { get; set; }
        /// <summary>
        /// Only index 0 is read here, as the reference corner from which paneling components are
        /// sorted by distance; that sort is outside any try block, so the list must hold at least
        /// one point whenever a paneling layer yields components.
        /// </summary>
        public List<XYZ> CornerPoints { get; internal set; }


        public string WorkpieceZeroPoint { get => _workpieceZeroPoint; set => _workpieceZeroPoint = value; }
        public string ExportDate { get => _exportDate; set => _exportDate = value; }
        public string ExporterName { get => _exporterName; set => _exporterName = value; }
        public string ExportedFrom { get => _exportedFrom; set => _exportedFrom = value; }
        public string ProjectName { get => _projectName; set => _projectName = value; }
        public string WallPanelName { get => _wallPanelName; set => _wallPanelName = value; }

        /// <summary>
        /// CreateComponents appends to this list and never creates it, so it must be non-null
        /// first; DublicateMainInfo leaves it null on the copy.
        /// </summary>
        public List<HostLayer> FrameLayers { get; set; }
        public IParsedHost ParsedHost { get; set; }
        /// <summary>
        /// TransformFrame shifts the entries from index 1 onward together with this instance,
        /// leaving index 0 untouched.
        /// </summary>
        public List<Wup> Frames { get; set; }
        /// <summary>
        /// Created on the first paneling layer in CreateComponents, together with the nailing
        /// configuration provider.
        /// </summary>
        private FramingHost _framingHost { get; set; }
        /// <summary>
        /// Stays null if its construction throws; CreateComponents retries on every paneling layer
        /// while it is null, and AnalyzeLayerByParts skips all sheet nailing while it is null.
        /// </summary>
        private CurrentCncNailingConfigurationProvider _currentCncNailingConfigurationProvider;
        /// <summary>
        /// May be null, as in a copy made by DublicateMainInfo; AnalyzeLayerByParts calls it
        /// through a null-conditional, so no nailing lines are produced then.
        /// </summary>
        private INailerProvider _nailerProvider;
        /// <summary>
        /// Combines trims across the sheeting layers of one side after all layers have been
        /// analysed.
        /// </summary>
        private SheetingLayersTrimmer _sheetingTrimmer;
        /// <summary>
        /// Produces blocked-area operations both for whole sheeting sides in CreateComponents and,
        /// in the siding trims, for individual edge curves.
        /// </summary>
        private BlockedAreaCreator _blockedAreaCreator;
        /// <summary>
        /// Builds one profile curve collector for the document and hands the same instance to both
        /// the blocked area creator and the sheeting trimmer.
        /// </summary>
        public Wup(DocumentContainer docH,
            INailerProvider nailerProvider)
        {
            _nailerProvider = nailerProvider;
            var curvesCollector = new
                SheatingLayersProfileCurvesCollector(docH);
            _blockedAreaCreator = new BlockedAreaCreator(docH, curvesCollector);
            _sheetingTrimmer = new SheetingLayersTrimmer(docH, curvesCollector);
        }
        /// <summary>
        /// Analyses every non-virtual layer of the parsed host in order and appends a HostLayer for
        /// each one that yields a result; framed layers with beams go through AnalyzeLayer,
        /// paneling layers through AnalyzeLayerByParts. After the loop, sheeting layers are trimmed
        /// and blocked per side, nailers are marked when configured, and siding nails are added. A
        /// null frame does nothing. Exceptions outside the helper methods, such as in the sorting,
        /// propagate to the caller.
        /// </summary>
        public void CreateComponents(IParsedHost frame)
        {
            if (frame != null)
            {
                // Counts every non-virtual layer, including those that produce no HostLayer, so
                // LayerIndex values can skip numbers; for example, if the second non-virtual layer
                // yields nothing, the layers kept get 0 and 2.
                var counter = 0;

                // Interior-side sheeting layers, collected in parse order for the combined
                // trimming after the loop.
                var sheetingLAyers = new List<HostLayer>();
                // Sheeting layers marked exterior from core; they are reversed before trimming.
                var groundSheetingLAyers = new List<HostLayer>();
                foreach (var parsedLayerFrame in frame.ParsedLayers)
                {
                    // Layers flagged virtual by either marker are skipped entirely and do not
                    // advance the counter.
                    if (!parsedLayerFrame.IsVirtualByCompoundLayerStructureInfo &&
                       !parsedLayerFrame.IsVirtual)
                    {
                        HostLayer analyzedLayer = null;
                        // Only framed layers with at least one parsed beam are analysed as beams;
                        // anything else is tested as a paneling layer.
                        if ((parsedLayerFrame is ParsedLayerFrame)
                            && !CollectionUtils.IsNullOrEmptyIList((parsedLayerFrame as ParsedLayerFrame).ParsedBeams))
                        {
                            analyzedLayer = AnalyzeLayer(frame, parsedLayerFrame as ParsedLayerFrame);
                            if (analyzedLayer != null && !CollectionUtils.IsNullOrEmptyIList(analyzedLayer.Components))
                            {
                                // Orders components by the distance from the host's first corner
                                // point to each component's BLP projected onto the host's bottom
                                // plane, so components nearest that corner come first.
                                analyzedLayer.Components = analyzedLayer.Components.OrderBy(x =>
                                ProjectionUtils.PointProjectionOnPlane(frame.BP.Bottom, x.CornerPoints.BLP).DistanceTo(frame.CornerPoints[0])).ToList();

                                // For a View or FamilyInstance host the distance order is
                                // replaced: components are sorted by length and laid out one after
                                // another along Y, and lx and ly are recalculated from them.
                                if (((frame.Frame.HostElement is Autodesk.Revit.DB.View) || (frame.Frame.HostElement is FamilyInstance)))
                                {
                                    //C_33 Calculate horizontal coordinate for wall openings
                                    var minStudWidth = 0.0984251968503937;
                                    // Ascending length, so the last component is the longest and
                                    // sets lx below.
                                    analyzedLayer.Components = analyzedLayer.Components.OrderBy(x => x.Length).ToList();
                                    // Width is in millimetres and 304.8 mm make a foot, so this is
                                    // the first component's width in feet plus the minStudWidth
                                    // gap; the first component itself keeps its position.
                                    var lastUnit = analyzedLayer.Components[0].Width / 304.8 + minStudWidth;
                                    if (analyzedLayer.Components.Count > 1)
                                    {
                                        for (var index = 1; index < analyzedLayer.Components.Count; index++)
                                        {
                                            // Only BottomLeft is moved; the other corner points
                                            // keep their values. Worked case with sorted widths
                                            // 100, 50 and 80 mm and gap g: the second component
                                            // moves by 100/304.8 + g, about 0.328 + g ft, and the
                                            // third by 0.328 + g + 50/304.8 + g, about 0.492 + 2g
                                            // ft.
                                            analyzedLayer.Components[index].CornerPoints.BottomLeft = new XYZ(
                                                analyzedLayer.Components[index].CornerPoints.BottomLeft.X,
                                                analyzedLayer.Components[index].CornerPoints.BottomLeft.Y + lastUnit,
                                                analyzedLayer.Components[index].CornerPoints.BottomLeft.Z);
                                            lastUnit += analyzedLayer.Components[index].Width / 304.8 + minStudWidth;
                                        }

                                    }

                                    // Length of the longest component, converted from millimetres
                                    // to feet.
                                    lx = analyzedLayer.Components.Last().Length / 304.8;
                                    // Drops the gap added after the last component; with the
                                    // widths above, ly is (100 + 50 + 80)/304.8 + 2g, about 0.755
                                    // + 2g ft.
                                    ly = lastUnit - minStudWidth;
                                }

                                // Modules are grouped only when ExportModules is set, a missing
                                // config chain counting as off, and the layer's first entry is
                                // configured for sheathing members.
                                if ((FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportModules ?? false) && ((parsedLayerFrame as ParsedLayerFrame).Layers[0].FramesConfigType ==
                                    ConfigurationType.SheathingMembers))
                                {
                                    AnylyzeSubFrames(analyzedLayer, frame, parsedLayerFrame as ParsedLayerFrame);
                                }
                            }


                        }
                        else if (parsedLayerFrame is ParsedLayerPaneling)
                        {
                            // The nailing configuration provider is built lazily from the host
                            // element on the first paneling layer; a failure is swallowed and
                            // leaves it null.
                            if (_currentCncNailingConfigurationProvider is null)
                                try
                                {
                                    _framingHost = new FramingHost(frame.Frame.HostElement);
                                    _currentCncNailingConfigurationProvider =
                                        new CurrentCncNailingConfigurationProvider(_framingHost);
                                }
                                catch { }
                            // Returns null if the layer has no interior plane, no sheets, or fails
                            // while building components.
                            analyzedLayer = AnalyzeLayerByParts(frame, parsedLayerFrame as ParsedLayerPaneling);
                            if (!CollectionUtils.IsNullOrEmptyIList(analyzedLayer?.Components))
                            {
                                // Same distance ordering as for beams, but measured with this
                                // instance's BP and CornerPoints rather than the parsed host's.
                                analyzedLayer.Components = analyzedLayer.Components.OrderBy(x =>
                                ProjectionUtils.PointProjectionOnPlane(BP.Bottom, x.CornerPoints.BLP).DistanceTo(CornerPoints[0])).ToList();
                                // Only sheeting layers join the combined trimming; other paneling
                                // layers are kept in FrameLayers but not trimmed here.
                                if (analyzedLayer.IsSheetingLayer())
                                {
                                    // Layers without compound layer info are treated as interior.
                                    if (parsedLayerFrame.Layers[0].CompoundLayerStructureInfo?.IsExteriorFromCore ?? false)
                                    {
                                        groundSheetingLAyers.Add(analyzedLayer);
                                    }
                                    else
                                    {
                                        sheetingLAyers.Add(analyzedLayer);
                                    }
                                }
                            }
                        }

                        // A non-null result implies the first layer entry exists, since both
                        // analysers read Layers[0] before returning a layer.
                        if (analyzedLayer != null)
                        {
                            analyzedLayer.IsExteriorFromCore = parsedLayerFrame.Layers[0].CompoundLayerStructureInfo?.IsExteriorFromCore ?? false;
                            analyzedLayer.LayerIndex = counter;
                            // LayerIndex is the local running count, RecalculatedLayerIndex the
                            // index stored on the parsed layer; the two can differ.
                            analyzedLayer.RecalculatedLayerIndex = parsedLayerFrame.LayerIndex;
                            analyzedLayer.LayerTypeFromConfig = parsedLayerFrame.Layers[0].LayerTypeFromConfig;
                            analyzedLayer.CompoundLayerInfo = parsedLayerFrame.Layers[0].CompoundLayerStructureInfo;
                            FrameLayers.Add(analyzedLayer);
                        }

                        counter++;
                    }
                }

                // Exterior sheeting is handled before interior sheeting, and in each group
                // trimming runs before blocked areas are created.
                if (groundSheetingLAyers.Count > 0)
                {
                    // The exterior list is passed to the trimmer in reverse parse order; the
                    // interior list keeps parse order.
                    groundSheetingLAyers.Reverse();
                    _sheetingTrimmer.CombineTrimingOperationsBetweenLayers(FrameAnalyzerConfig,
                        frame,
                        groundSheetingLAyers,
                        LayerType.VerticalExteriorSheating);
                    _blockedAreaCreator.CreateBlockedAreasForLayers(FrameAnalyzerConfig, frame,
                        groundSheetingLAyers,
                        LayerType.VerticalExteriorSheating);
                }

                if (sheetingLAyers.Count > 0)
                {
                    _sheetingTrimmer.CombineTrimingOperationsBetweenLayers(FrameAnalyzerConfig,
                        frame,
                        sheetingLAyers,
                        LayerType.VerticalInteriorSheating);
                    _blockedAreaCreator.CreateBlockedAreasForLayers(FrameAnalyzerConfig, frame,
                        sheetingLAyers,
                        LayerType.VerticalInteriorSheating);
                }

                // NailersMarkingSettings and ConfigItems are dereferenced without null checks; the
                // marking runs if any item has Perform set.
                if (FrameAnalyzerConfig.AdvancedConfig.NailersMarkingSettings.ConfigItems.Any(x => x.Perform))
                {
                    ComponentOperation.CreatePMLOperationForNailers(this, FrameAnalyzerConfig.AdvancedConfig.NailersMarkingSettings);
                }

                // Runs for every non-null host, after all layers are in FrameLayers, since it
                // receives this whole instance.
                ComponentNailingHelperUtils.AddNailsForSidings(
                    this,
                    FrameAnalyzerConfig.NailingElementsFiltering,
                    FrameAnalyzerConfig.SidingNailingLayoutSettings);
            }
        }

        /// <summary>
        /// Builds a HostLayer from a framed layer: each beam with cuts becomes a beam component,
        /// tagged by which layer face it touches and possibly reclassified as EBT. The main layer
        /// may then get connection marking, and siding layers get their edges and openings trimmed.
        /// Returns null if the layer is null, has no entries or no interior plane, or if anything
        /// throws, which discards the partly built layer.
        /// </summary>
        private HostLayer AnalyzeLayer(IParsedHost parsedHostFrame, ParsedLayerFrame layer)
        {
            try
            {
                if (layer != null &&
                    !CollectionUtils.IsNullOrEmptyIList(layer.Layers) &&
                    layer.Layers[0].PI != null)
                {
                    // LayerFramesInfo flattens the LayerTotalFrames of every entry, skipping
                    // entries whose list is null; PI and PE come from the first entry only.
                    HostLayer analyzedLayer = new HostLayer
                    {
                        ParsedLayer = layer,
                        FramesConfigType = layer.Layers[0].FramesConfigType,
                        LayerFramesInfo = layer.Layers.Where(x => x.LayerTotalFrames != null).SelectMany(x => x.LayerTotalFrames)?.ToList(),
                        PI = layer.Layers[0].PI,
                        PE = layer.Layers[0].PE
                    };

                    // Components stays null when the layer has no beams.
                    if (!CollectionUtils.IsNullOrEmptyIList(layer.ParsedBeams))
                    {
                        analyzedLayer.Components = new List<Component>();
                        var index = 0;
                        // Fetched once per layer and matched by UniqueId for every beam below.
                        var sepPlacedTopStuds = layer.GetAllSeparatelyPlacedTopStuds(DocH.Doc);
                        foreach (var analyzedBeam in layer.ParsedBeams)
                        {
                            index++;
                            // A failure on one beam drops only that beam's component; the rest of
                            // the layer is still built.
                            try
                            {
                                // Beams with no cuts are skipped.
                                if (analyzedBeam != null &&
                                    !CollectionUtils.IsNullOrEmptyIList(analyzedBeam.Cuts))
                                {
                                    var comp = Component.CreateBeamComponent(parsedHostFrame, layer, analyzedBeam, FrameAnalyzerConfig);
                                    if (comp != null)
                                    {
                                        // index records the face contact: 1 if any beam face lies
                                        // on PE, 2 if it lies on PI but not PE, 3 otherwise. PE is
                                        // tested first, so a beam touching both planes gets 1.
                                        var isPi = analyzedBeam.ParsedBeam.BF.IsAnyFaceOnPlane(layer.Layers[0].PI);
                                        if (analyzedBeam.ParsedBeam.BF.IsAnyFaceOnPlane(layer.Layers[0].PE))
                                        {
                                            comp.index = 1;
                                        }
                                        else
                                        if (isPi)
                                        {
                                            comp.index = 2;
                                        }
                                        else
                                        {
                                            comp.index = 3;
                                        }
                                        comp.ParentLayer = analyzedLayer;
                                        comp.ParsedBeamI = analyzedBeam;
                                        // With the EBT top-plate support setting, a horizontal or
                                        // vertical stud whose element is one of the separately
                                        // placed top studs becomes an EBT component; its length
                                        // and width are not swapped in this path.
                                        if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.TopPlateSupportComponentType == TopPlateSupportComponentTypeEnum.EBT)
                                        {
                                            if (comp.TypeOfComponent == ComponentType.HorizontalStud || comp.TypeOfComponent == ComponentType.VerticalStud)
                                            {
                                                if (sepPlacedTopStuds.Any(ebt => ebt.UniqueId == analyzedBeam.ParsedBeam.E.UniqueId))
                                                {
                                                    comp.TypeOfComponent = ComponentType.EBT;
                                                }
                                            }
                                        }

                                        // Otherwise a component becomes EBT when its instance or
                                        // type parameter 'CNC Element Type' reads 'ebt' in any
                                        // letter case; a missing value reads as an empty string.
                                        // In this path length and width are swapped when needed
                                        // before the type changes.
                                        if (comp.TypeOfComponent != ComponentType.EBT)
                                        {
                                            if (ParameterUtils.GetParameterValueAsStringNotNullable(ParameterUtils.GetParameter_InstanceOrType(comp.ComponentElement, "CNC Element Type"), "").ToLower() == "ebt")
                                            {
                                                comp.SwapLenghtAndWidthIfNeededForEBT(parsedHostFrame.BP, analyzedBeam.ParsedBeam);
                                                comp.TypeOfComponent = ComponentType.EBT;
                                            }
                                        }

                                        analyzedLayer.Components.Add(comp);
                                    }
                                }
                            }
                            catch { }
                        }

                        // Connection marking runs only on the main layer, and only when studs or
                        // plates are set to print member positions.
                        if (analyzedLayer.IsMain)
                        {
                            if (FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                                FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                            {
                                if (!CollectionUtils.IsNullOrEmptyIList(analyzedLayer.Components))
                                {
                                    Component.AnalyzeBeamComponentsForConnectionMarking(parsedHostFrame.BP,
                                        parsedHostFrame.Frame.FrameVectors,
                                        analyzedLayer.Components,
                                        FrameAnalyzerConfig.MarkingConfig,
                                        FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                                            .ElementPositionMarking.MarkingControlCode);
                                }
                            }
                        }

                        // Siding layers are trimmed only when an exterior plane exists;
                        // TrimSidings also trims the openings.
                        if (analyzedLayer.LayerType == LayerDesignationType.HorizontalSiding ||
                            analyzedLayer.LayerType == LayerDesignationType.VerticalSiding)
                        {
                            if (layer.Layers[0].PE != null)
                            {
                                TrimSidings(parsedHostFrame, analyzedLayer, FrameAnalyzerConfig);
                            }
                        }
                    }
                    return analyzedLayer;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Groups beam components into module components: for each frame info the
        /// FrameModulesExporter lists modules, their member elements are matched to components by
        /// UniqueId, and a match list counts when any member carries an 'FM Module Mark'.
        /// Preassembled members leave the layer and go into a module; non-preassembled members stay
        /// as separate components. A failure inside one frame info skips only that info; any other
        /// failure leaves the layer as far as it got.
        /// </summary>
        private void AnylyzeSubFrames(HostLayer wL, IParsedHost parsedHostFrame, ParsedLayerFrame layer)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(wL.LayerFramesInfo))
                {
                    var allSubFrames = new List<List<Component>>();
                    var notPraeasseembledComps = new List<Component>();
                    foreach (var frameInfo in wL.LayerFramesInfo)
                    {
                        try
                        {
                            // A new exporter per frame info, reading from DocH.Doc.
                            var fme = new FrameModulesExporter(frameInfo, DocH.Doc);
                            var moudels = fme.Export();
                            if (!CollectionUtils.IsNullOrEmptyIList(moudels))
                            {
                                foreach (var mod in moudels)
                                {
                                    var moduleMembers = mod.GetAllElements();
                                    if (!CollectionUtils.IsNullOrEmptyIList(moduleMembers))
                                    {
                                        // Every component is expected to carry ParsedBeamI, which
                                        // holds for components built by AnalyzeLayer.
                                        var subFrameComponents = wL.Components.FindAll(x => moduleMembers.Any(f => f.UniqueId == x.ParsedBeamI.ParsedBeam.E.UniqueId));
                                        if (!CollectionUtils.IsNullOrEmptyIList(subFrameComponents) && IsValidSubFrameModule(subFrameComponents))
                                        {
                                            // Order matters: the module list is filtered to
                                            // preassembled members before the layer removal below,
                                            // so only those leave wL.Components; members without
                                            // the 'FM Module Preassembled' flag stay in the layer.
                                            notPraeasseembledComps.AddRange(subFrameComponents.FindAll(m => !m.ComponentElement.GetParameterValueAsBooleanNotNullable("FM Module Preassembled")));
                                            subFrameComponents.RemoveAll(m => !m.ComponentElement.GetParameterValueAsBooleanNotNullable("FM Module Preassembled"));
                                            wL.Components.RemoveAll(x => subFrameComponents.Any(f => f.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI.ParsedBeam.E.UniqueId));
                                            // Each valid match list becomes one entry, even if the
                                            // filter above left it empty.
                                            allSubFrames.Add(subFrameComponents);
                                        }

                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(allSubFrames))
                    {
                        // Module components are added back to the layer and the whole list is
                        // re-sorted by distance from the host's first corner, matching the
                        // ordering in CreateComponents.
                        var frameModules = CreateFrameModules(wL, parsedHostFrame.Frame.FrameVectors, parsedHostFrame.BP, allSubFrames);
                        if (!CollectionUtils.IsNullOrEmptyIList(frameModules))
                        {
                            wL.Components.AddRange(frameModules);
                            wL.Components = wL.Components.OrderBy(x => ProjectionUtils.PointProjectionOnPlane(parsedHostFrame.BP.Bottom, x.CornerPoints.BLP)
                                .DistanceTo(parsedHostFrame.CornerPoints[0])).ToList();
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// True when at least one component's element has a non-blank 'FM Module Mark'; an empty
        /// list gives false.
        /// </summary>
        private bool IsValidSubFrameModule(List<Component> components)
        {
            //is named
            var firstNamedComponent = components.Find(x => !string.IsNullOrWhiteSpace(x.ParsedBeamI.ParsedBeam.E.GetParameterValueString("FM Module Mark")));
            if (firstNamedComponent != null && !string.IsNullOrWhiteSpace(firstNamedComponent.ParsedBeamI.ParsedBeam.E.GetParameterValueString("FM Module Mark")))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns each member group into one module component named after the first member with a
        /// non-blank 'FM Module Mark'; groups with no such member, or whose component cannot be
        /// built, are dropped.
        /// </summary>
        private List<Component> CreateFrameModules(HostLayer wL, FrameVectors frameVectors, BoundingPlanes boundingPlanes, List<List<Component>> frameModules)
        {
            var framesRes = new List<Component>();
            if (!CollectionUtils.IsNullOrEmptyIList(frameModules))
            {
                foreach (var modCmps in frameModules)
                {
                    var firstNamedComponent = modCmps.Find(x => !string.IsNullOrWhiteSpace(x.ParsedBeamI.ParsedBeam.E.GetParameterValueString("FM Module Mark")));
                    if (firstNamedComponent != null)
                    {
                        var compName = firstNamedComponent.ParsedBeamI.ParsedBeam.E.GetParameterValueString("FM Module Mark");
                        if (!string.IsNullOrWhiteSpace(compName))
                        {
                            Component modC = CreateModuleComponent(wL, frameVectors, boundingPlanes, modCmps);
                            if (modC != null)
                            {
                                modC.Name = compName;
                                framesRes.Add(modC);
                            }
                        }
                    }
                }
            }
            return framesRes;
        }

        /// <summary>
        /// Builds a Module component enclosing the given members: bounding planes are fitted to the
        /// member elements between the host's back and front planes, corners come from where those
        /// planes meet the back plane, and sizes are measured between opposite planes in
        /// millimetres. The members' corner points are then rewritten relative to the module's
        /// BottomLeft, so they change even though the method returns a new object. Returns null
        /// when no planes or corner points are found, or on any exception.
        /// </summary>
        private Component CreateModuleComponent(HostLayer wL, FrameVectors frameVectors, BoundingPlanes boundingPlanes, List<Component> moduleComponents)
        {
            try
            {
                var component = new Component();
                component.Doc = DocH.Doc;
                component.TypeOfComponent = ComponentType.Module;
                component.ConnectedCommponents = moduleComponents;

                var newBP = ModelParsingUtils.DefineBoundingPlanesByMainFrame(moduleComponents.Select(x => x.ParsedBeamI.ParsedBeam.E).ToList(), boundingPlanes.Back,
                    boundingPlanes.Front, frameVectors, true);
                if (newBP != null)
                {
                    // The four points are read as 0 bottom-left, 1 top-left, 2 top-right and 3
                    // bottom-right; the centre points are the midpoints of the bottom pair and the
                    // top pair.
                    var frontPoints = newBP.GetCornerPointsOfPlanesIntersectingPlane(newBP.Back);
                    if (!CollectionUtils.IsNullOrEmptyIList(frontPoints))
                    {
                        component.CornerPoints.BLP = frontPoints[0];
                        component.CornerPoints.BRP = frontPoints[3];
                        component.CornerPoints.BCP = PointUtils.GetMiddlePoint(component.CornerPoints.BLP, component.CornerPoints.BRP);

                        component.CornerPoints.TLP = frontPoints[1];
                        component.CornerPoints.TRP = frontPoints[2];
                        component.CornerPoints.TCP = PointUtils.GetMiddlePoint(component.CornerPoints.TLP, component.CornerPoints.TRP);

                        // Each corner is recalculated against the host's Left, Bottom and Back
                        // planes rather than the module's own planes.
                        component.CornerPoints.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.BLP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        component.CornerPoints.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.BCP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        component.CornerPoints.BottomRight = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.BRP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        component.CornerPoints.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.TLP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        component.CornerPoints.TopCenter = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.TCP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        component.CornerPoints.TopRight = ModelParsingUtils.RecalculatePointByPlanes(
                            DocH.Doc,
                            component.CornerPoints.TRP,
                            boundingPlanes.Left,
                            boundingPlanes.Bottom,
                            boundingPlanes.Back);

                        //c_34 - module length
                        component.Length = newBP.Left.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(
                            newBP.Right, newBP.Left.Origin));
                        // The distance from the Left plane's origin to its projection on the Right
                        // plane is the perpendicular gap between the two planes, converted here to
                        // rounded millimetres.
                        component.Length = MyUnit.ConvertFromApiWithRounding(
                            component.Length, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                            DocH.CurrentProjectDocument);
                        //c_35 - module height
                        component.Width = newBP.Bottom.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(
                            newBP.Top, newBP.Bottom.Origin));
                        // Same perpendicular measure between the Bottom and Top planes, in rounded
                        // millimetres.
                        component.Width = MyUnit.ConvertFromApiWithRounding(
                            component.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                            DocH.CurrentProjectDocument);
                        //c_36 - module width
                        component.Height = newBP.Back.DistanceTo(newBP.Front);
                        // Back-to-front plane distance in rounded millimetres.
                        component.Height = MyUnit.ConvertFromApiWithRounding(
                            component.Height, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                            DocH.CurrentProjectDocument);
                        //C_37 - recalculate position of studs

                        foreach (var sd in component.ConnectedCommponents)
                        {
                            // Only exported members with a BottomLeft are moved; the other five
                            // corners are moved only when PolygonPoints is set. Example: module
                            // BottomLeft (2, 1, 0) and member BottomLeft (3.5, 1, 0) give the
                            // member (1.5, 0, 0).
                            if (sd.Export && sd.CornerPoints.BottomLeft != null)
                            {
                                sd.CornerPoints.BottomLeft = new XYZ(sd.CornerPoints.BottomLeft.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.BottomLeft.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.BottomLeft.Z - component.CornerPoints.BottomLeft.Z);
                                if (sd.PolygonPoints != null)
                                {
                                    sd.CornerPoints.BottomCenter = new XYZ(sd.CornerPoints.BottomCenter.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.BottomCenter.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.BottomCenter.Z - component.CornerPoints.BottomLeft.Z);
                                    sd.CornerPoints.BottomRight = new XYZ(sd.CornerPoints.BottomRight.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.BottomRight.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.BottomRight.Z - component.CornerPoints.BottomLeft.Z);

                                    sd.CornerPoints.TopLeft = new XYZ(sd.CornerPoints.TopLeft.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.TopLeft.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.TopLeft.Z - component.CornerPoints.BottomLeft.Z);
                                    sd.CornerPoints.TopCenter = new XYZ(sd.CornerPoints.TopCenter.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.TopCenter.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.TopCenter.Z - component.CornerPoints.BottomLeft.Z);
                                    sd.CornerPoints.TopRight = new XYZ(sd.CornerPoints.TopRight.X - component.CornerPoints.BottomLeft.X, sd.CornerPoints.TopRight.Y - component.CornerPoints.BottomLeft.Y, sd.CornerPoints.TopRight.Z - component.CornerPoints.BottomLeft.Z);
                                }
                            }
                        }
                        return component;
                    }
                }
            }
            catch
            { }
            return null;
        }






        /// <summary>
        /// Builds a HostLayer from a paneling layer: every sheet becomes a Panel component with
        /// sizes from its corner points, a material index, a name and the layer thickness, and then
        /// sheet nailing lines are added as layer operations when a nailing configuration can be
        /// found. Returns null when the first entry has no interior plane, when there are no
        /// sheets, or when building a component throws; a failure while adding nailing still
        /// returns the layer.
        /// </summary>
        private HostLayer AnalyzeLayerByParts(IParsedHost parsedHostFrame, ParsedLayerPaneling layer)
        {
            try
            {
                var plane = layer.Layers[0].PI;
                if (plane != null)
                {
                    HostLayer analyzedLayer = new HostLayer
                    {
                        ParsedLayer = layer,
                        PI = plane,
                        Components = new List<Component>()
                    };

                    var index = 1;
                    foreach (var sheat in layer.Sheets)
                    {
                        // A sheet that is not a ParsedSheat leaves sheatT null, and the property
                        // reads below then throw, which returns null for the whole layer.
                        var sheatT = sheat as ParsedSheat;
                        var comp = new Component();
                        comp.Doc = DocH.Doc;
                        comp.ParsedSheetingLayer = layer;
                        comp.ParsedSheat = sheat;
                        comp.TypeOfComponent = ComponentType.Panel;
                        comp.Part = sheatT.E;
                        // Length runs from BLP to BRP and Width from BLP to TLP, both converted to
                        // rounded millimetres.
                        comp.Length = MyUnit.ConvertFromApiWithRounding(sheatT.CornerPoints.BLP.DistanceTo(sheatT.CornerPoints.BRP), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                        comp.Width = MyUnit.ConvertFromApiWithRounding(sheatT.CornerPoints.BLP.DistanceTo(sheatT.CornerPoints.TLP), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                        // MaterialIndex is resolved in order: the base element's 'Material Index'
                        // parameter, then the layer material's parameter, else 0.
                        comp.MaterialIndex = 0;
                        if (sheatT.E != null)
                        {
                            try
                            {
                                // For a part, the DPART_BASE_ELEMENT_ID parameter refers to the
                                // element it was made from; any failure reading it leaves the
                                // index at 0.
                                var shPart = CollectorUtils.GetElement(DocH.Doc, sheatT.E.GetParameterValueAsElementId(BuiltInParameter.DPART_BASE_ELEMENT_ID));
                                comp.MaterialIndex = shPart.GetParameterValueAsInteger("Material Index", 0);
                            }
                            catch { }
                        }

                        var partMat = CollectorUtils.GetElement(DocH.Doc, layer.Layers[0].CompoundLayerStructureInfo.Layer.MaterialId) as Material;
                        // A base element value of 0 counts as unset, so it also falls back to the
                        // material.
                        if (comp.MaterialIndex == 0)
                        {
                            var materialParam = ParameterUtils.GetParameter(partMat, "Material Index");
                            if (materialParam != null)
                                comp.MaterialIndex = materialParam.AsInteger();
                        }

                        // The name is the sheet's sort mark, else the layer material's name, else
                        // the compound layer's function as text.
                        var sortMark = CNCElementCollection.GetFM_SortMark(sheatT.E, true);
                        if (string.IsNullOrWhiteSpace(sortMark))
                        {
                            sortMark = partMat != null
                                ? partMat.Name
                                : layer.Layers[0].CompoundLayerStructureInfo.Layer.Function.ToString();
                        }

                        comp.Name = sortMark;

                        // Height is the compound layer's width, its thickness, in rounded
                        // millimetres; every sheet of the layer gets the same value.
                        comp.Height = MyUnit.ConvertFromApiWithRounding(
                                        layer.Layers[0].CompoundLayerStructureInfo.Layer
                                    .Width,
                            DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length,
                            DocH.CurrentProjectDocument);
                        comp.CornerPoints = sheatT.CornerPoints;
                        comp.IsExteriorFromCore = layer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore;
                        comp.ParentLayer = analyzedLayer;

                        analyzedLayer.Components.Add(comp);
                        index++;
                    }

                    // Nailing is attempted only for a layer with at least one panel.
                    if (!CollectionUtils.IsNullOrEmptyIList(analyzedLayer.Components))
                    {
                        try
                        {
                            if (_currentCncNailingConfigurationProvider != null)
                            {
                                // Exterior-from-core layers use the exterior sheathing nailing
                                // settings, others the interior ones, both taken from the
                                // configuration for this layer.
                                var currentConfig = FrameAnalyzerConfig.GetConfigForLayer(layer);
                                SheatingNailingConfig currentSheatingNailing = layer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore ?
                                    currentConfig.AdvancedConfig.SheatingExteriorNailingSettings : currentConfig.AdvancedConfig.SheatingInteriorNailingSettings;
                                var currentConfigForLayer = _currentCncNailingConfigurationProvider.GetCurrentCncNailingConfiguration(layer.Layers[0].CompoundLayerStructureInfo, currentSheatingNailing.GetAsCncNailingConfig());
                                if (currentConfigForLayer != null)
                                {
                                    // Any operations set earlier on the layer are replaced here.
                                    analyzedLayer.Operations = new List<ComponentOperation>();
                                    // Two-step lookup: the nailer provider picks a provider for
                                    // the sheathing layer number, which then computes the nailing
                                    // curves; a null at either step leaves nailsProvider null and
                                    // nothing is added.
                                    var nailsProvider = _nailerProvider?.Provide(
                                      new NailerProviderArgs(currentConfigForLayer.SheathingLayerNumber, currentSheatingNailing))
                                          ?.Provide(new NailingLinesProviderArgs(parsedHostFrame, layer,
                                          currentSheatingNailing, currentSheatingNailing.NailingElementsFiltering)
                                          { CurrentLayerConfig = currentConfigForLayer });
                                    if (nailsProvider != null && !CollectionUtils.IsNullOrEmptyIList(nailsProvider.NailCurves))
                                    {
                                        // With DrawNailingLines set, each nailing curve is drawn
                                        // into the document and the document is regenerated once
                                        // after all are drawn.
                                        if (currentSheatingNailing.DrawNailingLines)
                                        {
                                            nailsProvider.NailCurves.ForEach(nc => nc.C.DrawCurve(_docH.Doc));
                                            _docH.RegenerateDocument();
                                        }
                                        // Each nailing curve adds its own operations, built from
                                        // the applied config, layout, rounding type, this
                                        // instance's BP and the layer thickness.
                                        foreach (var nailCurve in nailsProvider.NailCurves)
                                        {
                                            analyzedLayer.Operations.AddRange(ComponentOperation.AddNailLineForSheating(DocH.Doc,
                                                nailsProvider.AppliedConfig,
                                                currentSheatingNailing.SheatNailsLayout,
                                                currentSheatingNailing.NailsSpacingRoundingType, nailCurve, BP,
                                                layer.Layers[0].CompoundLayerStructureInfo.Layer.Width));
                                        }
                                    }
                                }


                            }
                        }
                        catch { }
                        return analyzedLayer;
                    }


                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Turns an inner loop into operations: when every curve is an arc and the setting converts
        /// overlapping round holes, each arc becomes an MP hole; otherwise the loop is traced by
        /// TrimByCurves. An empty curve list counts as all arcs, so with ConvertToHoles it yields
        /// no operations.
        /// </summary>
        private List<ComponentOperation> TrimInnerLoopCurves(BoundingPlanes bp, CompoundStructureLayerInfo layer,
            Plane layerPlane, HostLayer wL, List<Curve> curves, SheetingTrimmingConfigItem trimmingConfig, RoundOvelappingHolesOperationType overlappingRoundHolesCommand)
        {
            var operations = new List<ComponentOperation>();
            if (curves.All(c => (c is Arc)) &&
                overlappingRoundHolesCommand == RoundOvelappingHolesOperationType.ConvertToHoles)
            {
                List<ComponentOperation> holsOperations = new List<ComponentOperation>();
                try
                {
                    foreach (Curve c in curves)
                    {
                        var a = c as Arc;
                        ComponentOperation cO = new ComponentOperation();
                        cO.OperationType = ComponentOperationType.MP;
                        // Radius and centre go out in rounded millimetres; the centre is
                        // recalculated against this instance's BP planes, not the bp argument.
                        cO.R = MyUnit.ConvertFromApiWithRounding(a.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        var pnt = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, a.Center, BP.Left, BP.Bottom, BP.Back);
                        cO.lx = MyUnit.ConvertFromApiWithRounding(pnt.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        cO.ly = MyUnit.ConvertFromApiWithRounding(pnt.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        cO.lz = MyUnit.ConvertFromApiWithRounding(pnt.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        // tz is the layer width, negated for a layer exterior from core.
                        var dir = layer.IsExteriorFromCore ? -1 : 1;
                        cO.tz = MyUnit.ConvertFromApiWithRounding(dir * layer.Layer.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        holsOperations.Add(cO);
                    }
                }
                catch
                { }
                // Each hole is preceded by its own start reference with depth 2; if an arc fails,
                // the holes built before it are still emitted.
                if (!CollectionUtils.IsNullOrEmptyIList(holsOperations))
                {
                    foreach (var h in holsOperations)
                    {
                        operations.Add(ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode, 2));
                        operations.Add(h);
                    }
                }

                return operations;
            }
            else
            {

                // Produces nothing unless the first trace has points; otherwise the output is a
                // start reference, the traced points, a protected-area marker, then a second
                // TrimByCurves trace of the same curves.
                var withCuts = TrimByCurves(bp, layer, layerPlane, wL, curves,
                    trimmingConfig.ControlCode, trimmingConfig.CommandCode, trimmingConfig.TiltAngle);
                if (!CollectionUtils.IsNullOrEmptyIList(withCuts))
                {
                    operations.Add(ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode, 2));
                    operations.AddRange(withCuts);
                    operations.Add(ComponentOperation.CreateProtectedAreaOperation());

                    var innerCurvesCut = TrimByCurves(bp, layer, layerPlane, wL, curves,
                        trimmingConfig.ControlCode, trimmingConfig.CommandCode, trimmingConfig.TiltAngle);
                    operations.AddRange(innerCurvesCut);
                }
            }

            return operations;
        }

        /// <summary>
        /// Trims a siding layer: openings first through TrimSidingOpenings, then the outer bottom,
        /// top, left and right profile edges of every frame info. For each edge side, trim points
        /// are produced when its config has Perform set, and blocked areas when its
        /// BlockedAreaOffset is non-zero. Operations are appended to wL.Operations, which is not
        /// created here; a null list or any other failure is swallowed and the edge operations are
        /// lost.
        /// </summary>
        private void TrimSidings(IParsedHost parsedHostFrame, HostLayer wL,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var frameHost = new FramingHost(parsedHostFrame.Frame.HostElement);
            TrimSidingOpenings(parsedHostFrame, frameHost, wL, frameAnalyzerConfig);
            try
            {
                // PE is used when the first frame info's layer is exterior from core, PI
                // otherwise; the same plane serves all frame infos.
                var layerPlane =
                    wL.LayerFramesInfo[0].LayerInfo.IsExteriorFromCore ? wL.PE : wL.PI;
                // Depth passed to every start reference this method emits.
                var depth = 2;

                // Left and right edges share the HorizontalPanelEnds setting; bottom and top have
                // their own.
                var topCutConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.VerticalPanelTopEnd_Nr4);
                var bottomCutConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.VerticalPanelBottomEnd_Nr5);
                var sideCutConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.HorizontalPanelEnds);

                var siUnitsTopCurveTrims = new List<ComponentOperation>();
                var siUnitsBottomCurveTrims = new List<ComponentOperation>();
                var siUnitsLefTside = new List<ComponentOperation>();
                var siUnitsRightSide = new List<ComponentOperation>();
                var blockedAreas = new List<ComponentOperation>();

                var combInfo = new SheetLayersCombinedTrimmingInfo();
                combInfo.LayerType = wL.LayerFramesInfo[0].LayerInfo.IsExteriorFromCore ? LayerType.VerticalExteriorSheating : LayerType.VerticalInteriorSheating;
                combInfo.LayerPlane = layerPlane;
                foreach (var fInfo in wL.LayerFramesInfo)
                {
                    // Each frame info gets its own offset profile, but all traces use the first
                    // frame info's MainLayer for width and side.
                    var profiles = new SingleFrameProfileWithOffsetsCalculator(fInfo, frameHost).GetProfileWithOffsets();
                    if (!CollectionUtils.IsNullOrEmptyIList(profiles.BottomCurves) && bottomCutConf != null)
                    {
                        if (bottomCutConf.Perform)
                        {
                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                               layerPlane, wL, profiles.BottomCurves,
                               bottomCutConf.ControlCode, bottomCutConf.CommandCode, bottomCutConf.TiltAngle, true);
                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                            {
                                siUnitsBottomCurveTrims.AddRange(operations);
                            }
                        }

                        // Blocked areas do not depend on Perform; they are built whenever the
                        // offset is not zero.
                        if (!DoubleUtilities.IsDoublesEqual(bottomCutConf.BlockedAreaOffset, 0))
                        {
                            var bottomCurvesInfo = new List<CurveAndLayers>();
                            bottomCurvesInfo.AddRange(profiles.BottomCurves.Select(x => new CurveAndLayers
                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                            var bottomBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, bottomCurvesInfo, parsedHostFrame, bottomCutConf.BlockedAreaOffset);
                            // Results with a single operation are discarded; at least two are
                            // needed for them to be kept.
                            if (!CollectionUtils.IsNullOrEmptyIList(bottomBAs) && bottomBAs.Count > 1)
                            {
                                blockedAreas.AddRange(bottomBAs);
                            }
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(profiles.TopCurves) && topCutConf != null)
                    {
                        if (topCutConf.Perform)
                        {
                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                               layerPlane, wL, profiles.TopCurves,
                               topCutConf.ControlCode, topCutConf.CommandCode, topCutConf.TiltAngle, true);
                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                            {
                                siUnitsTopCurveTrims.AddRange(operations);
                            }
                        }

                        if (!DoubleUtilities.IsDoublesEqual(topCutConf.BlockedAreaOffset, 0))
                        {
                            var topCurvesInfo = new List<CurveAndLayers>();
                            topCurvesInfo.AddRange(profiles.TopCurves.Select(x => new CurveAndLayers
                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                            var topBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, topCurvesInfo, parsedHostFrame, topCutConf.BlockedAreaOffset);
                            if (!CollectionUtils.IsNullOrEmptyIList(topBAs) && topBAs.Count > 1)
                            {
                                blockedAreas.AddRange(topBAs);
                            }
                        }

                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(profiles.LeftSideCurves) && sideCutConf != null)
                    {
                        if (sideCutConf.Perform)
                        {
                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                               layerPlane, wL, profiles.LeftSideCurves,
                               sideCutConf.ControlCode, sideCutConf.CommandCode, sideCutConf.TiltAngle, true);
                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                            {
                                siUnitsLefTside.AddRange(operations);
                            }
                        }

                        if (!DoubleUtilities.IsDoublesEqual(sideCutConf.BlockedAreaOffset, 0))
                        {
                            var leftCurvesInfo = new List<CurveAndLayers>();
                            leftCurvesInfo.AddRange(profiles.LeftSideCurves.Select(x => new CurveAndLayers
                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                            var verticalBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, leftCurvesInfo, parsedHostFrame, sideCutConf.BlockedAreaOffset);
                            if (!CollectionUtils.IsNullOrEmptyIList(verticalBAs) && verticalBAs.Count > 1)
                            {
                                blockedAreas.AddRange(verticalBAs);
                            }
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(profiles.RightSideCurves) && sideCutConf != null)
                    {
                        if (sideCutConf.Perform)
                        {
                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                               layerPlane, wL, profiles.RightSideCurves,
                               sideCutConf.ControlCode, sideCutConf.CommandCode, sideCutConf.TiltAngle, true);
                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                            {
                                siUnitsRightSide.AddRange(operations);
                            }

                        }
                        if (!DoubleUtilities.IsDoublesEqual(sideCutConf.BlockedAreaOffset, 0))
                        {
                            var rightCurvesInfo = new List<CurveAndLayers>();
                            rightCurvesInfo.AddRange(profiles.RightSideCurves.Select(x => new CurveAndLayers
                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                            var verticalBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, rightCurvesInfo, parsedHostFrame, sideCutConf.BlockedAreaOffset);
                            if (!CollectionUtils.IsNullOrEmptyIList(verticalBAs) && verticalBAs.Count > 1)
                            {
                                blockedAreas.AddRange(verticalBAs);
                            }
                        }
                    }
                }

                // Each side's points are sorted by lx and preceded by one start reference; sides
                // go out in the order top, bottom, left, right, then all blocked areas.
                if (!CollectionUtils.IsNullOrEmptyIList(siUnitsTopCurveTrims))
                {
                    var newOps = siUnitsTopCurveTrims.OrderBy(x => x.lx).ToList();

                    wL.Operations.Add(ComponentOperation.CreateStartOperationRef(topCutConf.CommandCode, depth));
                    wL.Operations.AddRange(newOps);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(siUnitsBottomCurveTrims))
                {
                    var newOps = siUnitsBottomCurveTrims.OrderBy(x => x.lx).ToList();
                    wL.Operations.Add(ComponentOperation.CreateStartOperationRef(bottomCutConf.CommandCode, depth));
                    wL.Operations.AddRange(newOps);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(siUnitsLefTside))
                {
                    var newOps = siUnitsLefTside.OrderBy(x => x.lx).ToList();
                    wL.Operations.Add(ComponentOperation.CreateStartOperationRef(sideCutConf.CommandCode, depth));
                    wL.Operations.AddRange(newOps);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(siUnitsRightSide))
                {
                    var newOps = siUnitsRightSide.OrderBy(x => x.lx).ToList();
                    wL.Operations.Add(ComponentOperation.CreateStartOperationRef(sideCutConf.CommandCode, depth));
                    wL.Operations.AddRange(newOps);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(blockedAreas))
                {
                    wL.Operations.AddRange(blockedAreas);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Trims the openings of a siding layer: each opening profile from OpeningInLayerCalculator
        /// yields trim points for its left, top, right and bottom edges and blocked areas per edge.
        /// Trim groups are keyed by the smallest lx among their non-reference operations and
        /// emitted in ascending key order, each group keeping the edge order left, top, right,
        /// bottom; blocked areas follow after all trims. Any exception discards every opening
        /// operation, since nothing is appended until the end.
        /// </summary>
        private void TrimSidingOpenings(IParsedHost parsedHostFrame, FramingHost frameHost, HostLayer wL,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                List<List<ProfileCurveModel>> openings = new OpeningInLayerCalculator(frameHost, wL.LayerFramesInfo[0].LayerInfo.MainLayer)
                    .CalculateOffsetedProfiles();
                if (!CollectionUtils.IsNullOrEmptyIList(openings))
                {
                    // Trim groups keyed by their smallest lx.
                    Dictionary<double, List<ComponentOperation>> opCmds = new Dictionary<double, List<ComponentOperation>>();
                    if (openings.Any(x => !CollectionUtils.IsNullOrEmptyIList(x)))
                    {
                        // Left and right opening edges share the OpeningSideEdges setting, while
                        // bottom and top have their own.
                        var verticalOpeningCurves = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningSideEdges_Nr2);
                        var horisontalOpeningCurves = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningBottomEdge_Nr3);
                        var upperOpeningCurves = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningTopEdge_Nr1);
                           
                        var layerPlane =
                            wL.LayerFramesInfo[0].LayerInfo.IsExteriorFromCore ? wL.PE : wL.PI;
                        var depth = 2;
                        // Blocked-area operations of all openings, appended only after every trim
                        // group.
                        var siUnitsOpenings = new List<ComponentOperation>();
                        
                        var combInfo = new SheetLayersCombinedTrimmingInfo();
                        combInfo.LayerType = wL.LayerFramesInfo[0].LayerInfo.IsExteriorFromCore ? LayerType.VerticalExteriorSheating : LayerType.VerticalInteriorSheating;
                        combInfo.LayerPlane = layerPlane;
                        foreach (var prC in openings)
                        {
                            foreach(var items in prC)
                            {
                                // Operations for one opening profile, which become one keyed
                                // group.
                                var opCurveGroupCmds = new List<ComponentOperation>();
                                if (items != null)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(items.LeftSideCurves) && verticalOpeningCurves != null)
                                    {
                                        if (verticalOpeningCurves.Perform)
                                        {
                                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                                               layerPlane, wL, items.LeftSideCurves,
                                               verticalOpeningCurves.ControlCode, verticalOpeningCurves.CommandCode, verticalOpeningCurves.TiltAngle, true);
                                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                            {
                                                opCurveGroupCmds.Add(ComponentOperation.CreateStartOperationRef(verticalOpeningCurves.CommandCode, depth));// operatio description
                                                opCurveGroupCmds.AddRange(operations);
                                            }
                                        }                                        
                                        if (!DoubleUtilities.IsDoublesEqual(verticalOpeningCurves.BlockedAreaOffset, 0))
                                        {
                                            var verticalCurvesInfo = new List<CurveAndLayers>();
                                            verticalCurvesInfo.AddRange(items.LeftSideCurves.Select(x => new CurveAndLayers
                                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                                            var verticalBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, verticalCurvesInfo, parsedHostFrame, verticalOpeningCurves.BlockedAreaOffset);
                                            if (!CollectionUtils.IsNullOrEmptyIList(verticalBAs) && verticalBAs.Count > 1)
                                            {
                                                siUnitsOpenings.AddRange(verticalBAs);
                                            }
                                        }
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(items.TopCurves) && upperOpeningCurves != null)
                                    {
                                        if (upperOpeningCurves.Perform)
                                        {
                                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                                                layerPlane, wL, items.TopCurves,
                                                upperOpeningCurves.ControlCode, upperOpeningCurves.CommandCode, upperOpeningCurves.TiltAngle, true);
                                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                            {
                                                opCurveGroupCmds.Add(ComponentOperation.CreateStartOperationRef(upperOpeningCurves.CommandCode,
                                                    depth));// operatio description
                                                opCurveGroupCmds.AddRange(operations);
                                            }

                                        }
                                        if (!DoubleUtilities.IsDoublesEqual(upperOpeningCurves.BlockedAreaOffset, 0))
                                        {
                                            var topCurvesInfo = new List<CurveAndLayers>();
                                            topCurvesInfo.AddRange(items.TopCurves.Select(x => new CurveAndLayers
                                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                                            var topBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, topCurvesInfo, parsedHostFrame, upperOpeningCurves.BlockedAreaOffset);
                                            if (!CollectionUtils.IsNullOrEmptyIList(topBAs) && topBAs.Count > 1)
                                            {
                                                siUnitsOpenings.AddRange(topBAs);
                                            }
                                        }
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(items.RightSideCurves) && verticalOpeningCurves != null)
                                    {
                                        if (verticalOpeningCurves.Perform)
                                        {
                                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                                               layerPlane, wL, items.RightSideCurves,
                                               verticalOpeningCurves.ControlCode, verticalOpeningCurves.CommandCode, verticalOpeningCurves.TiltAngle, true);
                                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                            {
                                                opCurveGroupCmds.Add(ComponentOperation.CreateStartOperationRef(verticalOpeningCurves.CommandCode,
                                                    depth));// operatio description
                                                opCurveGroupCmds.AddRange(operations);
                                            }

                                        }
                                        if (!DoubleUtilities.IsDoublesEqual(verticalOpeningCurves.BlockedAreaOffset, 0))
                                        {
                                            var verticalCurvesInfo = new List<CurveAndLayers>();
                                            verticalCurvesInfo.AddRange(items.RightSideCurves.Select(x => new CurveAndLayers
                                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                                            var verticalBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, verticalCurvesInfo, parsedHostFrame, verticalOpeningCurves.BlockedAreaOffset);
                                            if (!CollectionUtils.IsNullOrEmptyIList(verticalBAs) && verticalBAs.Count > 1)
                                            {
                                                siUnitsOpenings.AddRange(verticalBAs);
                                            }
                                        }
                                    }
                                    if (!CollectionUtils.IsNullOrEmptyIList(items.BottomCurves) && horisontalOpeningCurves != null)
                                    {
                                        if (horisontalOpeningCurves.Perform)
                                        {
                                            var operations = TrimByCurves(parsedHostFrame.BP, wL.LayerFramesInfo[0].LayerInfo.MainLayer,
                                                layerPlane, wL, items.BottomCurves,
                                                horisontalOpeningCurves.ControlCode, horisontalOpeningCurves.CommandCode, horisontalOpeningCurves.TiltAngle, true);
                                            if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                            {
                                                opCurveGroupCmds.Add(ComponentOperation.CreateStartOperationRef(horisontalOpeningCurves.CommandCode,
                                                    depth));// operatio description
                                                opCurveGroupCmds.AddRange(operations);
                                            }


                                        }
                                        if (!DoubleUtilities.IsDoublesEqual(horisontalOpeningCurves.BlockedAreaOffset, 0))
                                        {
                                            var bottomCurvesInfo = new List<CurveAndLayers>();
                                            bottomCurvesInfo.AddRange(items.BottomCurves.Select(x => new CurveAndLayers
                                            { TrimCurve = x, Layers = new List<HostLayer> { wL }, CombinedCurves = new List<Curve>() { x }, PanelingLayers = new List<IParsedLayer>() { wL.ParsedLayer } }));
                                            var bottomBAs = _blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig, combInfo, bottomCurvesInfo, parsedHostFrame, horisontalOpeningCurves.BlockedAreaOffset);
                                            if (!CollectionUtils.IsNullOrEmptyIList(bottomBAs) && bottomBAs.Count > 1)
                                            {
                                                siUnitsOpenings.AddRange(bottomBAs);
                                            }
                                        }
                                    }
                                }
                                if(!CollectionUtils.IsNullOrEmptyIList(opCurveGroupCmds))
                                {
                                    // The key skips PSF, PSG, PSGRef and PAFRef operations, so
                                    // start references do not set the position. Example: a group
                                    // whose point operations have lx 1200 and 900 gets key 900.
                                    var groupV = opCurveGroupCmds.Where(x => 
                                    x.OperationType != ComponentOperationType.PSF &&
                                    x.OperationType != ComponentOperationType.PSG &&
                                    x.OperationType != ComponentOperationType.PSGRef &&
                                    x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);
                                    // Groups whose smallest lx matches exactly share one entry,
                                    // their operations appended in encounter order.
                                    if (opCmds.ContainsKey(groupV))
                                    {
                                        opCmds[groupV].AddRange(opCurveGroupCmds);
                                    }
                                    else
                                    {
                                        opCmds.Add(groupV, opCurveGroupCmds);
                                    }
                                }
                            }

                        }
                        if (opCmds != null && opCmds.Count > 0)
                        {
                            // Rebuilt in ascending key order so openings are emitted from the
                            // smallest lx upward.
                            opCmds = opCmds.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);
                            foreach (var cmd in opCmds)
                            {
                                wL.Operations.AddRange(cmd.Value);
                            }
                        }
                        // Opening blocked areas come after all opening trims.
                        if (!CollectionUtils.IsNullOrEmptyIList(siUnitsOpenings))
                        {
                            wL.Operations.AddRange(siUnitsOpenings);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Traces a curve chain as point operations: each new endpoint gives one PP operation, arcs
        /// give an arc operation, and a closed chain repeats its first point at the end. Exceptions
        /// are swallowed and the operations built so far are returned.
        /// </summary>
        private List<ComponentOperation> TrimByCurves(BoundingPlanes bp, CompoundStructureLayerInfo layer, Plane layerPlane,
            HostLayer wL, List<Curve> curves, int controlCode, TrimmingOperationType commandCode,
            double tiltAngle, bool join = false)
        {
            var operations = new List<ComponentOperation>();
            try
            {
                // direction is 1 only when exporting flipped on a non-exterior layer, else -1; dir
                // is -1 for exterior and 1 otherwise, inverted when flipped. Both multiply the
                // layer width: not flipped interior gives -1 and 1, not flipped exterior -1 and
                // -1, flipped interior 1 and -1, flipped exterior -1 and 1.
                var direction = FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && !layer.IsExteriorFromCore ? 1 : -1;
                var dir = layer.IsExteriorFromCore ? -1 : 1;
                if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                {
                    dir = dir * -1;
                }
                if (join)
                {
                    // With join set, connected parallel curves are merged first; an empty result
                    // keeps the original curves.
                    var joinedCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(curves);
                    if (!CollectionUtils.IsNullOrEmptyIList(joinedCurves))
                    {
                        curves = joinedCurves;
                    }
                }
                // Closure is checked on the list actually traced, after any joining.
                var isClosed = CurveUtils.CheckIfLoopIsClosed(curves);
                List<XYZ> insertedPoints = new List<XYZ>();
                // Tilt angle converted to rounded decimal degrees for the operations.
                var tilVal = MyUnit.ConvertFromApiWithRounding(tiltAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.Doc);

                foreach (var c in curves)
                {
                    // Endpoints are compared with tolerance against all points already emitted, so
                    // a shared end is written once. Example: lines A to B and B to C give PP(A),
                    // PP(B), PP(C), and if the chain is closed, PP(A) again.
                    if (!insertedPoints.Any(x => PointExtensions.IsTwoPointsEqualByDoubleComparison(x, CurveUtils.GetEndPoint(c, 0))))
                    {
                        operations.Add(ComponentOperation.CalculatePPOperationForPoint(DocH.Doc, bp, CurveUtils.GetEndPoint(c, 0), layerPlane, direction * layer.Layer.Width, dir * layer.Layer.Width, controlCode, tilVal));
                        insertedPoints.Add(CurveUtils.GetEndPoint(c, 0));
                    }

                    if (c is Arc)
                    {
                        // For an arc, the point passed is the first of its curve points that
                        // differs from the last emitted point; that point is recorded and the
                        // arc's end check is skipped.
                        var point = CurveUtils.GetCurvePoints(c).Find(x => !PointExtensions.IsTwoPointsEqualByDoubleComparison(x, insertedPoints.Last()));
                        operations.Add(ComponentOperation.CreateArcOperation(DocH.Doc, bp, c as Arc, point, layerPlane, direction * layer.Layer.Width, dir * layer.Layer.Width, controlCode, tilVal, WUPArcType.Invalid));
                        insertedPoints.Add(point);
                        continue;
                    }

                    if (!insertedPoints.Any(x => PointExtensions.IsTwoPointsEqualByDoubleComparison(x, CurveUtils.GetEndPoint(c, 1))))
                    {
                        operations.Add(ComponentOperation.CalculatePPOperationForPoint(DocH.Doc, bp, CurveUtils.GetEndPoint(c, 1), layerPlane, direction * layer.Layer.Width, dir * layer.Layer.Width, controlCode, tilVal));
                        insertedPoints.Add(CurveUtils.GetEndPoint(c, 1));
                    }


                }
                // The closing point is the first emitted point, which is always the start of the
                // first curve.
                if (isClosed)
                {
                    operations.Add(ComponentOperation.CalculatePPOperationForPoint(DocH.Doc, bp, insertedPoints[0], layerPlane, direction * layer.Layer.Width, dir * layer.Layer.Width, controlCode, tilVal));
                }

            }
            catch { }

            return operations;
        }

        /// <summary>
        /// Creates a new Wup sharing this one's document, configuration, planes, header text,
        /// sizes, corner points and parsed host. The constructor gets a null nailer provider, so
        /// the copy produces no sheet nailing lines, and FrameLayers and Frames are left null.
        /// </summary>
        public Wup DublicateMainInfo()
        {

            return new Wup(DocH, null)
            {
                FrameAnalyzerConfig = FrameAnalyzerConfig,
                DocH = DocH,
                BP = BP,

                Version = Version,
                OrderNumber = OrderNumber,
                ElementDesignation = ElementDesignation,

                ElementName = ElementName,

                HostName = HostName,
                DrawingNumber = DrawingNumber,
                ProductionSequence = ProductionSequence,
                ElementViewExternal = ElementViewExternal,
                ElementViewInternal = ElementViewInternal,
                ElementDimensions = ElementDimensions,
                PanelNameCombined = PanelNameCombined,

                lx = lx,
                ly = ly,
                lz = lz,

                CornerPoints = CornerPoints,

                WorkpieceZeroPoint = WorkpieceZeroPoint,
                ExportDate = ExportDate,
                ExporterName = ExporterName,
                ExportedFrom = ExportedFrom,
                ProjectName = ProjectName,

                WallPanelName = WallPanelName,
                ParsedHost = ParsedHost
            };
        }
        /// <summary>
        /// Merges analysed frames into the first one laid side by side along X: plates are joined
        /// first, then for each further frame the first frame's lx grows by that frame's lx plus
        /// the spacing, ly becomes the largest ly, and the frame's exported components and layer
        /// operations are shifted by the running offset. Components stay in their own frames'
        /// layers. Example with lx 10, 8 and 6 and spacing 0.5: frames 1 and 2 shift by 10.5 and
        /// 19, and frame 0's lx ends at 25.
        /// </summary>
        internal static void JoinMainFrame(Document doc, List<Wup> analyzedFrames, double spacingBetweenFrames)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(analyzedFrames))
            {
                ConnectPlates(analyzedFrames, spacingBetweenFrames);

                if (analyzedFrames.Count > 1)
                {
                    // Running offset in feet, starting after the first frame and its spacing.
                    var lx = analyzedFrames[0].lx + spacingBetweenFrames;
                    for (var index = 1; index < analyzedFrames.Count; index++)
                    {
                        analyzedFrames[0].lx += analyzedFrames[index].lx + spacingBetweenFrames;
                        if (analyzedFrames[0].ly < analyzedFrames[index].ly)
                        {
                            analyzedFrames[0].ly = analyzedFrames[index].ly;
                        }

                        foreach (var frameInfo in analyzedFrames[index].FrameLayers)
                        {
                            if (!CollectionUtils.IsNullOrEmptyIList(frameInfo.Components))
                            {
                                foreach (var co in frameInfo.Components)
                                {
                                    if (co.Export)
                                    {
                                        co.CornerPoints.BottomLeft = new XYZ(co.CornerPoints.BottomLeft.X + lx, co.CornerPoints.BottomLeft.Y, co.CornerPoints.BottomLeft.Z);
                                        co.CornerPoints.BottomCenter = new XYZ(co.CornerPoints.BottomCenter.X + lx, co.CornerPoints.BottomCenter.Y, co.CornerPoints.BottomCenter.Z);
                                        co.CornerPoints.BottomRight = new XYZ(co.CornerPoints.BottomRight.X + lx, co.CornerPoints.BottomRight.Y, co.CornerPoints.BottomRight.Z);

                                        co.CornerPoints.TopLeft = new XYZ(co.CornerPoints.TopLeft.X + lx, co.CornerPoints.TopLeft.Y, co.CornerPoints.TopLeft.Z);
                                        co.CornerPoints.TopCenter = new XYZ(co.CornerPoints.TopCenter.X + lx, co.CornerPoints.TopCenter.Y, co.CornerPoints.TopCenter.Z);
                                        co.CornerPoints.TopRight = new XYZ(co.CornerPoints.TopRight.X + lx, co.CornerPoints.TopRight.Y, co.CornerPoints.TopRight.Z);
                                        if (!CollectionUtils.IsNullOrEmptyIList(co.Operations))
                                        {
                                            foreach (var cco in co.Operations)
                                            {
                                                // Component operations move by the raw offset,
                                                // except on bottom, top, horizontal and vertical
                                                // studs and BT4 and BT6 components, and except for
                                                // FRY, FRZ, BOX, BOY, BOZ, their Min forms, SG and
                                                // MPL operations, which stay in place.
                                                if (!(co.TypeOfComponentByFrame == ComponentType.BottomStud ||
                                                    co.TypeOfComponentByFrame == ComponentType.TopStud ||
                                                    co.TypeOfComponentByFrame == ComponentType.HorizontalStud ||
                                                    co.TypeOfComponentByFrame == ComponentType.VerticalStud ||
                                                    co.TypeOfComponentByFrame == ComponentType.BT4 ||
                                                    co.TypeOfComponentByFrame == ComponentType.BT6)
                                                    && !(cco.OperationType == ComponentOperationType.FRY ||
                                                    cco.OperationType == ComponentOperationType.FRZ ||
                                                    cco.OperationType == ComponentOperationType.BOX ||
                                                    cco.OperationType == ComponentOperationType.BOY ||
                                                    cco.OperationType == ComponentOperationType.BOZ ||
                                                    cco.OperationType == ComponentOperationType.BOXMin ||
                                                    cco.OperationType == ComponentOperationType.BOYMin ||
                                                    cco.OperationType == ComponentOperationType.BOZMin ||
                                                    cco.OperationType == ComponentOperationType.SG ||
                                                    cco.OperationType == ComponentOperationType.MPL))

                                                {
                                                    cco.lx += lx;
                                                    cco.lx1 += lx;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (!CollectionUtils.IsNullOrEmptyIList(frameInfo.Operations))
                            {
                                // Layer operations are shifted by the offset converted to rounded
                                // millimetres, unlike the component operations above.
                                var lxMT = MyUnit.ConvertFromApiWithRounding(lx, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                                foreach (var cco in frameInfo.Operations)
                                {
                                    cco.lx = cco.lx + lxMT;
                                    cco.lx1 = cco.lx1 + lxMT;
                                }
                            }

                        }

                        // Advances past this frame and one spacing before the next frame.
                        lx += analyzedFrames[index].lx + spacingBetweenFrames;
                    }
                }
            }
        }

        /// <summary>
        /// Joins the bottom plates and the top plates of the main layers: first within each frame,
        /// then against every later frame's plates, offset by that frame's distance from the
        /// current one. Nothing changes for a single frame or when any main layer has plates of one
        /// kind at different Y values. The joined plates replace the originals in each main layer.
        /// </summary>
        private static void ConnectPlates(List<Wup> analyzedFrames, double spacingBetweenFrames)
        {
            if (analyzedFrames.Count == 1)
            {
                return;
            }

            if (AnyDoublePlates(analyzedFrames))
            {
                return;
            }

            // Sum of the lx of this frame and earlier ones, without spacing; lenAd adds each later
            // frame's lx plus spacing. With lx 10, 8 and 6 and spacing 0.5, frame 0 meets frame 1
            // at offset 10 and frame 2 at 18.5, and frame 1 meets frame 2 at 18.
            double orderFactor = 0;
            for (var index = 0; index < analyzedFrames.Count; index++)
            {
                // Frames without a main layer are skipped, and their lx is not added to
                // orderFactor.
                var f = analyzedFrames[index].FrameLayers.Find(x => x.IsMain);
                if (f != null)
                {
                    var bottom = f.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud);
                    if (!CollectionUtils.IsNullOrEmptyIList(bottom) && bottom.Count > 1)
                    {
                        // Plates within the frame are joined first, so the cross-frame pass starts
                        // from the merged set.
                        bottom = ConnectPlates(bottom);
                    }

                    var top = f.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopStud);
                    if (!CollectionUtils.IsNullOrEmptyIList(top) && top.Count > 1)
                    {
                        top = ConnectPlates(top);
                    }

                    if (index + 1 < analyzedFrames.Count)
                    {
                        orderFactor += analyzedFrames[index].lx;
                        double lenAd = 0;
                        for (var indexcul = index + 1; indexcul < analyzedFrames.Count; indexcul++)
                        {
                            // A later frame without a main layer still advances lenAd.
                            var fNext = analyzedFrames[indexcul].FrameLayers.Find(x => x.IsMain);
                            if (fNext != null)
                            {
                                var bottomNxt = fNext.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud);
                                if (!CollectionUtils.IsNullOrEmptyIList(bottomNxt))
                                {
                                    bottom = ConnectPlates(bottom, bottomNxt, orderFactor + lenAd, spacingBetweenFrames);
                                }

                                var topNxt = fNext.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopStud);
                                if (!CollectionUtils.IsNullOrEmptyIList(topNxt))
                                {
                                    top = ConnectPlates(top, topNxt, orderFactor + lenAd, spacingBetweenFrames);
                                }
                            }

                            lenAd += analyzedFrames[indexcul].lx + spacingBetweenFrames;
                        }
                    }

                    // Replaces all plates of this kind with the list above, which after any
                    // joining call holds only the plates still marked for export.
                    if (!CollectionUtils.IsNullOrEmptyIList(bottom))
                    {
                        f.Components.RemoveAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud);
                        f.Components.AddRange(bottom);
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(top))
                    {
                        f.Components.RemoveAll(x => x.TypeOfComponentByFrame == ComponentType.TopStud);
                        f.Components.AddRange(top);
                    }
                }
            }
        }

        /// <summary>
        /// True when some main layer has two or more bottom plates, or two or more top plates,
        /// whose BottomLeft Y values are not all equal; an exception gives false.
        /// </summary>
        private static bool AnyDoublePlates(List<Wup> analyzedFrames)
        {
            try
            {
                for (var index = 0; index < analyzedFrames.Count; index++)
                {
                    var f = analyzedFrames[index].FrameLayers.Find(x => x.IsMain);
                    if (f != null)
                    {
                        var bottom = f.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud);
                        if (!CollectionUtils.IsNullOrEmptyIList(bottom) && bottom.Count > 1)
                        {
                            var bottomYVal = bottom.Select(x => x.CornerPoints.BottomLeft.Y).ToList();
                            if (!bottomYVal.All(y => DoubleUtilities.IsDoublesEqual(bottomYVal[0], y)))
                            {
                                return true;
                            }
                        }

                        var top = f.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopStud);
                        if (!CollectionUtils.IsNullOrEmptyIList(top) && top.Count > 1)
                        {
                            var bottomYVal = top.Select(x => x.CornerPoints.BottomLeft.Y).ToList();
                            if (!bottomYVal.All(y => DoubleUtilities.IsDoublesEqual(bottomYVal[0], y)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Joins horizontal plates end to end. Without otherPlates it matches the list against
        /// itself; with otherPlates it matches against another frame's plates shifted by
        /// lengthAddition in X. A plate absorbs a partner whose shifted BottomLeft meets its
        /// BottomRight with equal width and height: it takes over the partner's operations, grows
        /// in length and BottomRight, and the partner is marked not exported. Returns the exported
        /// plates, or the sorted input when none are exported.
        /// </summary>
        private static List<Component> ConnectPlates(List<Component> plates, List<Component> otherPlates = null, double lengthAddition = 0,
            double spacingBetweenFrames = 0)
        {
            plates = plates.OrderBy(x => x.CornerPoints.BottomLeft.X).ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();
            List<Component> joinedPlates = new List<Component>();
            bool isMain = false;
            if (CollectionUtils.IsNullOrEmptyIList(otherPlates))
            {
                // Same plate objects in a new list, so a plate absorbed here is recorded in
                // exIndexOthers and skipped when the outer loop reaches it.
                otherPlates = plates.Select(x => x).ToList();
                isMain = true;
            }
            else
            {
                otherPlates = otherPlates.OrderBy(x => x.CornerPoints.BottomLeft.X).ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList(); ;
            }

            //JOIN X
            List<int> exIndex = new List<int>();
            List<int> exIndexOthers = new List<int>();
            for (var ind = 0; ind < plates.Count; ind++)
            {
                // Plates not marked for export are neither kept nor used to absorb others.
                if (plates[ind].Export)
                {
                    if (exIndex.Any(x => x == ind))
                    {
                        continue;
                    }

                    if (isMain)
                    {
                        if (exIndexOthers.Any(x => x == ind))
                        {
                            continue;
                        }
                    }

                    var c = plates[ind];
                    // BT4 and BT6 plates and non-horizontal plates are kept as they are and never
                    // absorb a partner; they are also never absorbed.
                    if (c.TypeOfComponent == ComponentType.BT4 || c.TypeOfComponent == ComponentType.BT6)
                    {
                        joinedPlates.Add(c);
                        continue;
                    }

                    if (!VectorUtils.IsHorizontal(ParsedBeamExtentionMethods.LoctionLineDirection(c.ParsedBeamI.ParsedBeam)))
                    {
                        joinedPlates.Add(c);
                        continue;
                    }

                    for (var index = 0; index < otherPlates.Count; index++)
                    {
                        // In self-matching a plate is never compared with itself.
                        if (!isMain || ind != index)
                        {
                            if (otherPlates[index].Export)
                            {
                                if (exIndexOthers.Any(x => x == index))
                                {
                                    continue;
                                }

                                var comp = otherPlates[index];
                                if (comp.TypeOfComponent == ComponentType.BT4 || comp.TypeOfComponent == ComponentType.BT6)
                                {
                                    continue;
                                }
                                if (!VectorUtils.IsHorizontal(ParsedBeamExtentionMethods.LoctionLineDirection(comp.ParsedBeamI.ParsedBeam)))
                                {
                                    continue;
                                }

                                // Example with no offset: plate A ending at X 2 and plate B
                                // starting at X 2, at the same Y and Z with equal width and
                                // height, are joined; with lengthAddition 10, a plate of the next
                                // frame starting at its own X 0 matches a plate ending at X 10.
                                if (DoubleUtilities.IsDoublesEqual(c.CornerPoints.BottomRight.X, comp.CornerPoints.BottomLeft.X + lengthAddition) &&
                                    DoubleUtilities.IsDoublesEqual(c.CornerPoints.BottomRight.Y, comp.CornerPoints.BottomLeft.Y) &&
                                    DoubleUtilities.IsDoublesEqual(c.CornerPoints.BottomRight.Z, comp.CornerPoints.BottomLeft.Z) &&
                                    DoubleUtilities.IsDoublesEqual(c.Width, comp.Width) &&
                                    DoubleUtilities.IsDoublesEqual(c.Height, comp.Height))
                                {

                                    if (!exIndex.Any(x => x == ind))
                                    {
                                        exIndex.Add(ind);
                                    }

                                    exIndexOthers.Add(index);

                                    c.ConnectedCommponents.Add(comp);
                                    if (!CollectionUtils.IsNullOrEmptyIList(comp.Operations))
                                    {
                                        try
                                        {
                                            foreach (var cc in comp.Operations)
                                            {
                                                // Partner operations move by the plate's length
                                                // before it grows below, plus the spacing, and are
                                                // then owned by the plate.
                                                cc.lx += c.Length + spacingBetweenFrames;
                                                cc.lx1 += c.Length + spacingBetweenFrames;
                                                c.Operations.Add(cc);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    comp.Export = false;

                                    // Both the length and BottomRight X grow by the partner's
                                    // length plus the spacing; in self-matching the spacing
                                    // argument is 0.
                                    c.Length += comp.Length + spacingBetweenFrames;
                                    c.CornerPoints.BottomRight = new XYZ(c.CornerPoints.BottomRight.X + comp.Length + spacingBetweenFrames, c.CornerPoints.BottomRight.Y, c.CornerPoints.BottomRight.Z);

                                    if (!isMain)
                                    {
                                        // Across frames, zero-length SZ operations mark the joint
                                        // at lengthAddition and, with a non-zero spacing, again at
                                        // lengthAddition plus spacing.
                                        c.Operations.Add(new ComponentOperation { OperationType = ComponentOperationType.SZ, lx = lengthAddition, Lenght = 0 });
                                        if (!DoubleUtilities.IsDoublesEqual(spacingBetweenFrames, 0))
                                        {
                                            c.Operations.Add(new ComponentOperation { OperationType = ComponentOperationType.SZ, lx = lengthAddition + spacingBetweenFrames, Lenght = 0 });
                                        }
                                    }

                                    // Set to -1 so the loop increment restarts the scan at 0
                                    // against the moved BottomRight, letting a chain A, B, C join
                                    // into one plate.
                                    index = -1;
                                }
                            }
                        }
                    }

                    joinedPlates.Add(c);
                }
            }

            if (!CollectionUtils.IsNullOrEmptyIList(joinedPlates))
            {
                return joinedPlates;
            }

            return plates;
        }

        /// <summary>
        /// Maps the host element to a designation: interior walls give INSIDE WALL, floors and
        /// ceilings CEILING, roofs ROOF, trusses TRUSS, and any other element, exterior walls
        /// included, OUTSIDE WALL.
        /// </summary>
        internal static string DefineElementDesignation(Element frameHost)
        {
            var res = "OUTSIDE WALL";
            if ((frameHost is Wall) && (frameHost as Wall).WallType.Function == WallFunction.Interior)
            {
                res = "INSIDE WALL";
            }
            if ((frameHost is Floor))
            {
                return "CEILING";
            }

            if ((frameHost is Ceiling))
            {
                return "CEILING";
            }

            if ((frameHost is RoofBase))
            {
                return "ROOF";
            }
            if ((frameHost is Autodesk.Revit.DB.Structure.Truss))
            {
                return "TRUSS";
            }
            return res;
        }
        /// <summary>
        /// Chooses a reference side number for a cut on a beam by finding which beam face normal
        /// equals the frame normal, testing FenceSideOp, FenceSide, TableSide and TopSide in that
        /// order, and returns the planes to measure lx and ly from. Start and end positions give
        /// null planes. Returns -1 with null planes when no face matches, the position is not
        /// handled, or an exception occurs.
        /// </summary>
        public static int DefineReferenceSide(BoundingPlanes frameBP, FrameVectors frameVectors, CutPosition position, BoundingPlanes beamBP,
            out Plane lxP, out Plane lyP)
        {
            lxP = null;
            lyP = null;
            try
            {
                // StartPoint and EndPoint get 6 and 5 in this group, the reverse of the three
                // later groups.
                if (beamBP.FenceSideOp.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 5;
                            }
                        case CutPosition.StartPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 6;
                            }
                        case CutPosition.FS:
                            {
                                // Fence side positions measure ly from Back in the first three
                                // groups and from Front in the TopSide group.
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 2;
                            }
                        case CutPosition.FSO:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 4;
                            }
                        case CutPosition.TS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Top;
                                return 3;
                            }
                        case CutPosition.BS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Bottom;
                                return 1;
                            }
                    }
                }
                else if (beamBP.FenceSide.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 6;
                            }
                        case CutPosition.StartPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 5;
                            }
                        case CutPosition.FS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 4;
                            }
                        case CutPosition.FSO:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 2;
                            }
                        case CutPosition.TS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Top;
                                return 1;
                            }
                        case CutPosition.BS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Top;
                                return 3;
                            }
                    }
                }
                else if (beamBP.TableSide.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 6;
                            }
                        case CutPosition.StartPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 5;
                            }
                        case CutPosition.TS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Top;
                                return 2;
                            }
                        case CutPosition.BS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Top;
                                return 4;
                            }
                        case CutPosition.FS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 3;
                            }
                        case CutPosition.FSO:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Back;
                                return 1;
                            }
                    }
                }
                else if (beamBP.TopSide.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 6;
                            }
                        case CutPosition.StartPoint:
                            {
                                lxP = null;
                                lyP = null;
                                return 5;
                            }
                        case CutPosition.BS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Bottom;
                                return 1;
                            }
                        case CutPosition.TS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Bottom;
                                return 3;
                            }
                        case CutPosition.FS:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Front;
                                return 2;
                            }
                        case CutPosition.FSO:
                            {
                                lxP = beamBP.Left;
                                lyP = beamBP.Front;
                                return 4;
                            }
                    }
                }
            }
            catch
            { }

            return -1;
        }
        /// <summary>
        /// Cut variant: only StartPoint and EndPoint are handled; for the first of Bottom, Top,
        /// Back or Front whose normal equals the frame normal it returns 1, with lxP the Left
        /// plane, lxCross that matching face and lyP paired as Bottom to Back, Top to Front, Back
        /// to Top and Front to Bottom. Any other case gives -1 with null planes.
        /// </summary>
        public static int DefineReferenceSideForCut(FrameVectors frameVectors, CutPosition position, BoundingPlanes beamBP,
            out Plane lxP, out Plane lxCross, out Plane lyP)
        {
            lxP = null;
            lxCross = null;
            lyP = null;
            try
            {
                if (beamBP.Bottom.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                        case CutPosition.StartPoint:
                            {
                                lxP = beamBP.Left;
                                lxCross = beamBP.Bottom;
                                lyP = beamBP.Back;
                                return 1;
                            }
                    }
                }
                else if (beamBP.Top.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                        case CutPosition.StartPoint:
                            {
                                lxP = beamBP.Left;
                                lxCross = beamBP.Top;
                                lyP = beamBP.Front;
                                return 1;
                            }
                    }
                }
                else if (beamBP.Back.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                        case CutPosition.StartPoint:
                            {
                                lxP = beamBP.Left;
                                lxCross = beamBP.Back;
                                lyP = beamBP.Top;
                                return 1;
                            }
                    }
                }
                else if (beamBP.Front.Normal.AreEqual(frameVectors.Normal))
                {
                    switch (position)
                    {
                        case CutPosition.EndPoint:
                        case CutPosition.StartPoint:
                            {
                                lxP = beamBP.Left;
                                lxCross = beamBP.Front;
                                lyP = beamBP.Bottom;
                                return 1;
                            }
                    }
                }
            }
            catch
            { }

            return -1;
        }

        /// <summary>
        /// Moves a frame, and its Frames from index 1 on, by its own size: only DownAndToLeft sets
        /// offsets of -lx and -ly and negates lx and ly themselves, while any other type applies
        /// zero offsets. Example with lx 12 and ly 3: exported corners move by (-12, -3) and lx and
        /// ly become -12 and -3. Exceptions are swallowed and the frame is returned as far as it
        /// got.
        /// </summary>
        public static Wup TransformFrame(Wup wup, FrameTranslationType translationType)
        {
            try
            {
                double transformL = 0;
                double transformH = 0;
                if (translationType == FrameTranslationType.DownAndToLeft)
                {
                    transformL = wup.lx * -1;
                    transformH = wup.ly * -1;
                    wup.lx *= -1;
                    wup.ly *= -1;
                }

                TransformFrame(wup, transformL, transformH);
                // These frames are moved by the offsets of this frame, not by their own sizes.
                if (!CollectionUtils.IsNullOrEmptyIList(wup.Frames) && wup.Frames.Count > 1)
                {
                    for (var index = 1; index < wup.Frames.Count; index++)
                    {
                        TransformFrame(wup.Frames[index], transformL, transformH);
                    }
                }
            }
            catch (Exception)
            {
            }

            return wup;
        }

        /// <summary>
        /// Applies the offsets: corner points of exported components move in feet, NR and NRSingle
        /// component operations and all layer operations in rounded millimetres, and other
        /// component operations in the raw units, with the same component and operation types
        /// excluded as in JoinMainFrame.
        /// </summary>
        private static void TransformFrame(Wup wup, double transformL, double transformH)
        {
            // Offsets converted to rounded millimetres for the operations that are kept in
            // millimetres.
            var transformLMM = MyUnit.ConvertFromApiWithRounding(transformL, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, wup.DocH.Doc, true, true);
            var transformHMM = MyUnit.ConvertFromApiWithRounding(transformH, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, wup.DocH.Doc, true, true);
            foreach (var frameInfo in wup.FrameLayers)
            {
                if (!CollectionUtils.IsNullOrEmptyIList(frameInfo.Components))
                {
                    foreach (var co in frameInfo.Components)
                    {
                        if (co.Export)
                        {
                            co.CornerPoints.BottomLeft = new XYZ(co.CornerPoints.BottomLeft.X + transformL, co.CornerPoints.BottomLeft.Y + transformH, co.CornerPoints.BottomLeft.Z);
                            co.CornerPoints.BottomCenter = new XYZ(co.CornerPoints.BottomCenter.X + transformL, co.CornerPoints.BottomCenter.Y + transformH, co.CornerPoints.BottomCenter.Z);
                            co.CornerPoints.BottomRight = new XYZ(co.CornerPoints.BottomRight.X + transformL, co.CornerPoints.BottomRight.Y + transformH, co.CornerPoints.BottomRight.Z);

                            co.CornerPoints.TopLeft = new XYZ(co.CornerPoints.TopLeft.X + transformL, co.CornerPoints.TopLeft.Y + transformH, co.CornerPoints.TopLeft.Z);
                            co.CornerPoints.TopCenter = new XYZ(co.CornerPoints.TopCenter.X + transformL, co.CornerPoints.TopCenter.Y + transformH, co.CornerPoints.TopCenter.Z);
                            co.CornerPoints.TopRight = new XYZ(co.CornerPoints.TopRight.X + transformL, co.CornerPoints.TopRight.Y + transformH, co.CornerPoints.TopRight.Z);
                            if (!CollectionUtils.IsNullOrEmptyIList(co.Operations))
                            {
                                foreach (var cco in co.Operations)
                                {
                                    if (!(co.TypeOfComponentByFrame == ComponentType.BottomStud ||
                                        co.TypeOfComponentByFrame == ComponentType.TopStud ||
                                        co.TypeOfComponentByFrame == ComponentType.HorizontalStud ||
                                        co.TypeOfComponentByFrame == ComponentType.VerticalStud ||
                                        co.TypeOfComponentByFrame == ComponentType.BT4 ||
                                        co.TypeOfComponentByFrame == ComponentType.BT6)
                                        && !(cco.OperationType == ComponentOperationType.FRY ||
                                        cco.OperationType == ComponentOperationType.FRZ ||
                                        cco.OperationType == ComponentOperationType.BOX ||
                                        cco.OperationType == ComponentOperationType.BOY ||
                                        cco.OperationType == ComponentOperationType.BOZ ||
                                        cco.OperationType == ComponentOperationType.BOXMin ||
                                        cco.OperationType == ComponentOperationType.BOYMin ||
                                        cco.OperationType == ComponentOperationType.BOZMin ||
                                        cco.OperationType == ComponentOperationType.SG ||
                                        cco.OperationType == ComponentOperationType.MPL))
                                    {
                                        // Nailing operations are shifted in millimetres, unlike
                                        // the other component operations.
                                        if (cco.OperationType == ComponentOperationType.NR ||
                                            cco.OperationType == ComponentOperationType.NRSingle)
                                        {
                                            cco.lx += transformLMM;
                                            cco.lx1 += transformLMM;
                                            cco.ly += transformHMM;
                                            cco.ly1 += transformHMM;
                                        }
                                        else
                                        {
                                            cco.lx += transformL;
                                            cco.lx1 += transformL;
                                            cco.ly += transformH;
                                            cco.ly1 += transformH;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Layer operations are shifted regardless of component export flags.
                if (!CollectionUtils.IsNullOrEmptyIList(frameInfo.Operations))
                {
                    foreach (var cco in frameInfo.Operations)
                    {
                        cco.lx = cco.lx + transformLMM;
                        cco.lx1 = cco.lx1 + transformLMM;
                        cco.ly = cco.ly + transformHMM;
                        cco.ly1 = cco.ly1 + transformHMM;
                    }
                }
            }
        }
    }
}
