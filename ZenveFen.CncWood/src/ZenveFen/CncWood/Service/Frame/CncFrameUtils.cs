/*
 * Builds the objects a CNC wood export is assembled from, by switching on enum values: the
 * provider that gathers the elements, the factory that turns them into frame structures, the
 * provider of structural connector elements, the host frame analyzer, and the bounding-plane
 * provider. The choices depend on the HostType and CncType arguments, and also on the global
 * Core.SawType and Core.Material. The same arguments can therefore yield different objects once
 * those globals change. Each private analyzer builder fills a CncHostFrameAnalyzer with a
 * parsed-frame provider, a layer sorter, a beam layer analyzer and a panel layer analyzer. Some
 * builders also set a CLT analyzer, which reuses the same beam provider and panel boundary-point
 * calculator instances. The class keeps no fields. The generic factories return null when the
 * chosen object does not implement the requested interface.
 */
using System;
using System.Collections.Generic;
using ZenveFen.BimCore.Services.ElementProviders;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.DataService;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider.Implementations;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame
{
    /// <summary>
    /// CreateFrameDataProvider and CreateFrameFactory switch over different sets of host types, and
    /// an unmatched value falls silently into each default branch. When adding a HostType, look at
    /// both switches together.
    /// </summary>
    public static class CncFrameUtils
    {
        /// <summary>
        /// Picks the provider that collects the elements to export for the given host type. The
        /// "as" cast returns null instead of throwing when the concrete provider does not implement
        /// ICncFrameDataProvider&lt;T&gt;, so a null result means T does not match the chosen
        /// provider. allFrames only matters for TrussMember and the default branch, and
        /// exportAsMultiSelect only matters for the default branch.
        /// </summary>
        public static ICncFrameDataProvider<T> CreateFrameDataProvider<T>(DocumentContainer docH, HostType hostType, bool exportAsMultiSelect, bool allFrames)
        {
            // Stays null when hostType hits a case whose provider does not implement
            // ICncFrameDataProvider<T>. That null is returned as is, so callers must check it.
            ICncFrameDataProvider<T> result = null;

            switch (hostType)
            {
                case HostType.Frame:
                    // Core.Material is read at call time, so the beams picked depend on the
                    // material set when this runs.
                    result = new SelectedBeamDataProvider(Core.Material) as ICncFrameDataProvider<T>;
                    break;
                case HostType.CltPanel:
                    result = new SelectedPartDataProvider() as ICncFrameDataProvider<T>;
                    break;
                case HostType.HostCltPanel:
                    // HostCltPanel is the only case here whose provider takes docH directly.
                    // ScheduleAsWallPanel uses docH only through its selection filter.
                    result = new SelectedHostPartsDataProvider(docH) as ICncFrameDataProvider<T>;
                    break;
                case HostType.TrussMember:
                    // For TrussMember, allFrames chooses between the all-truss provider and the
                    // selected-truss provider. exportAsMultiSelect is not read on this path.
                    if (allFrames)
                    {
                        result = new AllTrussDataProvider() as ICncFrameDataProvider<T>;
                    }
                    else
                    {
                        result = new TrussDataProvider() as ICncFrameDataProvider<T>;
                    }
                    break;
                case HostType.ScheduleAsWallFrame:                   
                    // Keep this filter in step with the ScheduleAsWallFrame filter in CreateFrameFactory.
                    // Both accept only structural framing and columns of Core.Material with
                    // non-zero volume, so the data read and the frames built describe the same set
                    // of elements.
                    result = new ScheduleViewDataProvider(new BeamSelectionFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralColumns},
                        Core.Material, VolumeUtils.IsNonZeroVolume)) as ICncFrameDataProvider<T>;
                    break;
                case HostType.ScheduleAsWallPanel:
                    // Uses the same selection filter, with the same false argument, as the
                    // ScheduleAsWallPanel branch of CreateFrameFactory; change both together.
                    result = new ScheduleViewDataProvider(new SelectionFilterWithIFilter(SelectedPartDataProvider.ConstructSelectionFilter(
                                                                docH, false))) as ICncFrameDataProvider<T>;
                    break;
                // ScheduleAsWall, ScheduleAsFloor and ScheduleAsRoof each build a new
                // FramesFromScheduleDataProvider with no arguments. CreateFrameFactory has no case
                // for these three, so their frames come from its default branch.
                case HostType.ScheduleAsWall:
                    result = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;
                case HostType.ScheduleAsFloor:
                    result = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;
                case HostType.ScheduleAsRoof:
                    result = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;
                default:
                    // allFrames is tested before exportAsMultiSelect, so with both true the result
                    // is AllFrameDataProvider. With allFrames false and exportAsMultiSelect true
                    // the result is WallAndFrameMultiPanelSelect. With both false it is
                    // WallAndFrameSelectedOrPromptToSelect.
                    if (allFrames)
                    {
                        result = new AllFrameDataProvider() as ICncFrameDataProvider<T>;
                    }
                    else
                    {
                        if (exportAsMultiSelect)
                        {
                            result = new WallAndFrameMultiPanelSelect() as ICncFrameDataProvider<T>;
                        }
                        else
                        {
                            result = new WallAndFrameSelectedOrPromptToSelect() as ICncFrameDataProvider<T>;
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Picks the factory that turns collected elements into frame structures for hostType.
        /// frameAnalyzerConfig is read only by the default branch, which hands it, possibly null,
        /// to WallAndFrameCncFrameCreator. As in CreateFrameDataProvider, the result is null when
        /// the chosen factory does not implement ICncFrameStructureFactory&lt;T&gt;.
        /// </summary>
        public static ICncFrameStructureFactory<T> CreateFrameFactory<T>(DocumentContainer docH, HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig = null)
        {
            ICncFrameStructureFactory<T> result = null;
            // Built once before the switch for every host type, although the Frame and CltPanel
            // branches never use it. It reads Core.SawType at this moment, so the connector source
            // follows the saw type set when the factory is made.
            var matElementProvider = CreateStructuralWoodenConnectorsProviderFactory();

            switch (hostType)
            {
                case HostType.Frame:
                    // The beam-frame vector provider depends on the global Core.SawType, not on
                    // any parameter: WEINMANN_WUP and WEINMANN_WUP_ST get the XYZ-based vectors, and every
                    // other saw type gets the default ones.
                    switch (Core.SawType)
                    {
                        case CncType.WEINMANN_WUP:
                        case CncType.WEINMANN_WUP_ST:
                            result = new SelectedBeamsFrameProvider(new FrameVectorsProviderForSelectedBeamByXYZBase()) as 
                                ICncFrameStructureFactory<T>;
                            break;
                        default:
                            result = new SelectedBeamsFrameProvider(new FrameVectorsProviderForSelectedBeam()) as 
                                ICncFrameStructureFactory<T>;
                            break;
                    }                    
                    break;
                case HostType.CltPanel:
                    // The CltPanel factory receives no connector provider, no document and no
                    // configuration.
                    result = new SelectedPartFrameProvider() as ICncFrameStructureFactory<T>;
                    break;
                case HostType.TrussMember:
                    // TrussMember is the only case whose constructor takes nothing but the
                    // connector provider.
                    result = new TrussCncFrameProvider(matElementProvider) as ICncFrameStructureFactory<T>;
                    break;
                case HostType.ScheduleAsWallFrame:
                    // Builds the same selection as the BeamSelectionFilter in
                    // CreateFrameDataProvider, but from separate filter objects. A category
                    // filter, a volume filter and a material filter are added to a composite in
                    // that order.
                    var filterBeamsSchedule = new CompositeElementAndFilter<Element>();
                    // ElementsCategoryFilter takes category ids as int, so each BuiltInCategory
                    // value is cast.
                    filterBeamsSchedule.Filters.Add(new ElementsCategoryFilter(
                        new List<int>() { (int)BuiltInCategory.OST_StructuralFraming,
                                            (int)BuiltInCategory.OST_StructuralColumns }));
                    filterBeamsSchedule.Filters.Add(new IsNonZeroVolumeFilter(0.0001));
                    // Core.Material is read here, so the material must be set before the factory
                    // is built.
                    filterBeamsSchedule.Filters.Add(new FamilyInstanceStructuralMaterialFilter(Core.Material));

                    // Each call makes a new ScheduleElementsProvider over docH. The filter decides
                    // which schedule elements become frame members.
                    result = new ScheduleViewCncFrameProvider(new ScheduleElementsProvider(docH), 
                        filterBeamsSchedule, matElementProvider) as ICncFrameStructureFactory<T>;
                    break;
                case HostType.ScheduleAsWallPanel:
                    // Passes the same SelectedPartDataProvider.ConstructSelectionFilter(docH,
                    // false) as the data provider. Here it is passed directly rather than wrapped
                    // in SelectionFilterWithIFilter.
                    result = new ScheduleViewCncFrameProvider(new ScheduleElementsProvider(docH),
                        SelectedPartDataProvider.ConstructSelectionFilter(
                                                                docH, false), matElementProvider) as ICncFrameStructureFactory<T>;
                    break;
                // Every host type without a case lands here, including HostCltPanel,
                // ScheduleAsWall, ScheduleAsFloor and ScheduleAsRoof. The two helper methods are
                // passed as method groups, so they run later, when the creator calls them, not
                // while the factory is built.
                default:
                    result = new WallAndFrameCncFrameCreator(frameAnalyzerConfig, Core.Material, TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                        FramingHostUtils.GetLayerParts, matElementProvider) as ICncFrameStructureFactory<T>;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Hundegger_BVX, WEINMANN_BTLx, WEINMANN_BTL and EasyFrame pick up structural connections for a
        /// frame layer. Every other saw type gets a factory whose providers yield no elements, so
        /// connectors are left out of their export rather than causing a failure.
        /// </summary>
        public static IFactory<IValueProvider<Document, List<Element>>, LayeredFrame.FrameLayerM> CreateStructuralWoodenConnectorsProviderFactory()
        {
            // Starts as the empty factory and is replaced only for the four listed saw types, so
            // this method never returns null.
            IFactory<IValueProvider<Document, List<Element>>, LayeredFrame.FrameLayerM> result = new EmptyElementsProviderFactory();

            // Core.SawType is read on each call. Hundegger_BVX2_Paneling, Randek, RandekCDT4,
            // WEINMANN_WUP, WEINMANN_WUP_ST and WEINMANN_BTL_CLT keep the empty factory.
            if (Core.SawType == CncType.Hundegger_BVX || Core.SawType == CncType.WEINMANN_BTLx
                || Core.SawType == CncType.WEINMANN_BTL || Core.SawType == CncType.EasyFrame)
            {
                result = new StructuralConnectionsForFrameLayerProviderFactory();
            }

            return result;
        }

        /// <summary>
        /// Builds the analyzer for each supported saw type; any type without a case here throws
        /// NotImplementedException. hostType is used only on the WEINMANN_WUP/WEINMANN_WUP_ST path, where it
        /// selects the beam boundary-points calculator.
        /// </summary>
        public static ICncHostFrameAnalyzer CreateHostFrameAnalyzer(CncType sawType, DocumentContainer docH, HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus = true)
        {
            // Each case hands off to one private builder. setFramesCountStatus, true by default,
            // is passed unchanged to the CncHostFrameAnalyzer constructor in every builder.
            // CncType.Hundegger and CncType.CltMachine are used below to configure cut parsers,
            // but they have no case here and would reach the throw.
            switch (sawType)
            {
                case CncType.Hundegger_BVX:
                    return CreateHundeggerLayeredFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.Hundegger_BVX2_Paneling:
                    return CreateBvxCltLayeredFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.WEINMANN_BTLx:
                // WEINMANN_BTL_CLT shares the BTLx builder, so it also gets a CLT analyzer and the
                // BTL layer sorter.
                case CncType.WEINMANN_BTL:
                case CncType.WEINMANN_BTL_CLT:
                    return CreateBTLXLayeredFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.Randek:
                    return CreateRandekFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.WEINMANN_WUP:
                case CncType.WEINMANN_WUP_ST:
                    return CreateWupLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.RandekCDT4:
                    return CreateCdt4LayeredFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                case CncType.EasyFrame:
                    return CreateEasyFrameLayeredFrameAnalyzer(docH, frameAnalyzerConfig, setFramesCountStatus);
                default:
                    // Reached for any CncType without a case above; no partial analyzer is
                    // returned.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Hundegger_BVX is the only configuration here that passes SetStartPlaneAsRight; every other
        /// analyzer uses SetStartPlaneAsLeft, which changes which beam end counts as the start.
        /// Both the layer sorter and the panel analyzer are the Void variants.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateHundeggerLayeredFrameAnalyzer(DocumentContainer docH, 
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            // Built in a single object initializer, and no CltAnalyzer is set. The cuts parser is
            // created for CncType.Hundegger rather than Hundegger_BVX.
            return new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterVoid() { DocH = docH },

                FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH,
                    new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(),
                        new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(),
                        new BeamBoundaryPointsCalculatorByFrame(),
                        HundeggerCutsParser.CreateHundeggerCutsParser(docH, CncType.Hundegger),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsRight,
                        new CuttingDetailFacesParserByDetailDelete(docH))
                ),

                FramePanelsLayerAnalyzer = new PanelLayerAnalyzerVoid() 
                { 
                    DocH = docH, 
                    BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame()
                }
            };
        }

        /// <summary>
        /// Builds the analyzer for Hundegger_BVX2_Paneling. Besides beams and panels it sets
        /// CltAnalyzer, which reuses the very beam provider and panel boundary-point calculator
        /// objects created here. Both analyzers therefore work through the same instances.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateBvxCltLayeredFrameAnalyzer(DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            var cncHostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterVoid() { DocH = docH }
            };

            // Kept in a variable because it is passed to both BeamsLayerAnalyzer and
            // CltLayerAnalyzer below. Its arguments match the Hundegger_BVX list apart from the
            // start plane.
            var framesBeamAnalyzer = new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(),
                        new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(),
                        new BeamBoundaryPointsCalculatorByFrame(),
                        HundeggerCutsParser.CreateHundeggerCutsParser(docH, CncType.Hundegger),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft, 
                        new CuttingDetailFacesParserByDetailDelete(docH));

            cncHostFrameAnalyzer.FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH, framesBeamAnalyzer);

            // One calculator instance serves both the panel layer analyzer and the sheet provider
            // inside the CLT analyzer.
            var panelBoundarypointsCalculator = new PanelBoundaryPointsCalculatorByFrameBTL(
                    docH, new PointByFrameBoundigPlanesProviderBTLx(docH));

            cncHostFrameAnalyzer.FramePanelsLayerAnalyzer = new PanelLayerAnalyzer()
            {
                DocH = docH,
                BoundaryPointsCalculator = panelBoundarypointsCalculator
            };

            // The part parser differs from the BTLx one in four ways. Its CutsPrecollector gets an
            // extra true, and its cuts parser is made for CncType.CltMachine. It receives a
            // PositionVectorsAppliedTransformCalculatorXYZ instead of null, and its last flag is
            // true instead of false.
            cncHostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, frameAnalyzerConfig,
                framesBeamAnalyzer,
                new LayerParsedSheatsWithCutsProvider(docH, frameAnalyzerConfig,
                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft,
                                           new CutsPrecollector(docH, true),
                                           HundeggerCutsParser.CreateHundeggerCutsParser(docH, CncType.CltMachine),
                                           new PositionVectorsAppliedTransformCalculatorXYZ(),
                                           true),
                panelBoundarypointsCalculator));

            return cncHostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the Randek analyzer from an RCS variant of the beam provider and the RCS cuts
        /// parser. It uses the Void panel analyzer with the frame-based calculator and sets no CLT
        /// analyzer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateRandekFrameAnalyzer(DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            var cncHostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterVoid() { DocH = docH }
            };

            var bafFact = new BoundingFacesParserProviderFactory(docH);
            bafFact.Provide();

            var pvcpFact = new PositionVectorsCalculatorProviderFactory();
            pvcpFact.Provide();

            // Takes no cutting-detail faces parser, unlike the beam providers of the other
            // builders. It passes MarkingInfoCollectorByBoundaryPlanes in both marking positions,
            // where the other builders pass MarkingInfoCollectorByHostedDetailItem second.
            var framesBeamAnalyzer = new LayerParsedBeamsWithCutsProviderRCS(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(),
                        new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                        RCSCutsParser.CreateRCSCutsParser(docH),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft);

            cncHostFrameAnalyzer.FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH, framesBeamAnalyzer);

            cncHostFrameAnalyzer.FramePanelsLayerAnalyzer = new PanelLayerAnalyzerVoid()
            {
                DocH = docH,
                BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame()
            };

            return cncHostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the analyzer for WEINMANN_BTLx, WEINMANN_BTL and WEINMANN_BTL_CLT. It uses the
        /// BTL layer sorter, BTLx-based boundary points for both beams and panels, and a CLT
        /// analyzer for sheathing.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateBTLXLayeredFrameAnalyzer(DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            var cncHostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterPliPlaBTL() { DocH = docH }
            };

            var framesBeamAnalyzer = new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH,
                            new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                            new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                            new BeamPositionVectorsByFrameRightAdjusterRotated180()),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(),
                        new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(),
                        new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                        BTLXCutsParser.CreateBTLXCutsParser(docH, Core.SawType),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft,
                        new CuttingDetailFacesParserByDetailDelete(docH));

            cncHostFrameAnalyzer.FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH, framesBeamAnalyzer);

            var panelBoundarypointsCalculator = new PanelBoundaryPointsCalculatorByFrameBTL(
                    docH, new PointByFrameBoundigPlanesProviderBTLx(docH));

            cncHostFrameAnalyzer.FramePanelsLayerAnalyzer = new PanelLayerAnalyzer()
            {
                DocH = docH,
                BoundaryPointsCalculator = panelBoundarypointsCalculator
            };

            // framesBeamAnalyzer and panelBoundarypointsCalculator are the same instances used
            // above. The sheet part parser gets null for the position-vectors calculator and false
            // for its last flag. Its cuts come from CreateBTLXCutsParserForSheats, again built for
            // Core.SawType.
            cncHostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, frameAnalyzerConfig,
                framesBeamAnalyzer,
                new LayerParsedSheatsWithCutsProvider(docH, frameAnalyzerConfig,
                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft,
                                           new CutsPrecollector(docH),
                                           BTLXCutsParser.CreateBTLXCutsParserForSheats(docH, Core.SawType),
                                           null, false),
                panelBoundarypointsCalculator));

            return cncHostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the EasyFrame analyzer with the same object types and arguments as
        /// CreateBTLXLayeredFrameAnalyzer. The two are separate copies, so a change to one does not
        /// reach the other.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateEasyFrameLayeredFrameAnalyzer(DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            var cncHostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterPliPlaBTL() { DocH = docH }
            };

            var framesBeamAnalyzer = new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                new BeamParserProviderByMemberWithHostFrameVectors(docH,
                    new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                    new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                    new BeamPositionVectorsByFrameRightAdjusterRotated180()),
                new CutsPrecollector(docH),
                new MarkingInfoCollectorByBoundaryPlanes(docH),
                new CutsByDetailOnBeamEndsCollector(),
                new CutByDetailsOnBeamCollector(),
                new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                new MarkingInfoCollectorByHostedDetailItem(),
                new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                BTLXCutsParser.CreateBTLXCutsParser(docH, Core.SawType),
                new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft,
                new CuttingDetailFacesParserByDetailDelete(docH));

            cncHostFrameAnalyzer.FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH, framesBeamAnalyzer);

            var panelBoundarypointsCalculator = new PanelBoundaryPointsCalculatorByFrameBTL(
                    docH, new PointByFrameBoundigPlanesProviderBTLx(docH));

            cncHostFrameAnalyzer.FramePanelsLayerAnalyzer = new PanelLayerAnalyzer()
            {
                DocH = docH,
                BoundaryPointsCalculator = panelBoundarypointsCalculator
            };

            cncHostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, frameAnalyzerConfig,
                framesBeamAnalyzer,
                new LayerParsedSheatsWithCutsProvider(docH, frameAnalyzerConfig,
                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft,
                                           new CutsPrecollector(docH),
                                           BTLXCutsParser.CreateBTLXCutsParserForSheats(docH, Core.SawType),
                                           null, false),
                panelBoundarypointsCalculator));

            return cncHostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the analyzer for WEINMANN_WUP and WEINMANN_WUP_ST. It is the only builder that
        /// takes hostType, which chooses the beam boundary-points calculator. No CLT analyzer is
        /// set.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateWupLayeredFrameAnalyzer(DocumentContainer docH, HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            // For each starting number, the ?. chain yields null if the configuration or any
            // nested part is null, and ?? then uses 1. With frameAnalyzerConfig null, both start
            // at 1. An InteriorLayersStartinNr of 5 sets only the interior start to 5, and the
            // exterior value is read on its own.
            var cncHostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterPliPlaWithStartingNumber()
                {
                    DocH = docH,
                    StartingNrInterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.InteriorLayersStartinNr ?? 1,
                    StartingNrExterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExteriorLayersStartinNr ?? 1,
                }
            };

            // Uses BeamParserProviderByMemberInRegardOfFrame instead of the host-frame-vector
            // parser. Null is passed for both detail cut collectors, so this path has no on-end or
            // on-beam detail cut collector.
            cncHostFrameAnalyzer.FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH,
                new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberInRegardOfFrame(docH),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        null,
                        null,
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(),
                        GetBoundaryPointsCalculatorByHostType(hostType),
                        WupCutsParser.CreateWupCutsParser(docH),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft,
                        new CuttingDetailFacesParserByDetailDelete(docH))
                );

            // Unlike the Hundegger_BVX and Randek paths, this one uses the non-Void
            // PanelLayerAnalyzer, with the frame-based calculator rather than the BTL one.
            cncHostFrameAnalyzer.FramePanelsLayerAnalyzer = new PanelLayerAnalyzer()
            {
                DocH = docH,
                BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame()
            };

            return cncHostFrameAnalyzer;
        }

        /// <summary>
        /// ScheduleAsWallFrame, ScheduleAsWallPanel and Frame use the schedule calculator; every other
        /// host type, including CltPanel, uses the frame-based one.
        /// </summary>
        private static IBeamBoundaryPointsCalculatorByFrame GetBoundaryPointsCalculatorByHostType(HostType hostType)
        {
            // Returns a new instance on each call. For example, the WUP builder with
            // HostType.Frame gets BeamBoundaryPointsCalculatorForSchedule, and with
            // HostType.TrussMember it gets BeamBoundaryPointsCalculatorByFrame.
            switch (hostType)
            {
                case HostType.ScheduleAsWallFrame:
                case HostType.ScheduleAsWallPanel:
                case HostType.Frame:
                    return new BeamBoundaryPointsCalculatorForSchedule();
                default:
                    return new BeamBoundaryPointsCalculatorByFrame();
            }
        }

        /// <summary>
        /// Builds the RandekCDT4 analyzer. Its beam provider arguments match Hundegger_BVX apart
        /// from SetStartPlaneAsLeft, including the cuts parser made for CncType.Hundegger. The
        /// panel analyzer is the non-Void one, and no CLT analyzer is set.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateCdt4LayeredFrameAnalyzer(DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            // NumberByHost is true only when LayersNumberingSequence equals ByHost. If the
            // configuration or any link of the chain is null, the comparison is made against null
            // and gives false.
            return new CncHostFrameAnalyzer(docH, setFramesCountStatus)
            {
                ParsedFrameProvider = new ParsedHostProvider(),

                LayerSorter = new LayerSorterPliPla()
                {
                    DocH = docH,
                    NumberByHost = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.LayersNumberingSequence == LayersNumberingType.ByHost
                },

                FrameBeamsAnalyzer = new BeamsLayerAnalyzer(docH,
                    new LayerParsedBeamsWithCutsProvider(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH),
                        new CutsPrecollector(docH),
                        new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(),
                        new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(),
                        new BeamBoundaryPointsCalculatorByFrame(),
                        HundeggerCutsParser.CreateHundeggerCutsParser(docH, CncType.Hundegger),
                        new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft,
                        new CuttingDetailFacesParserByDetailDelete(docH))
                ),

                FramePanelsLayerAnalyzer = new PanelLayerAnalyzer()
                {
                    DocH = docH,
                    BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame()
                }
            };
        }

        /// <summary>
        /// Ignores bp and returns the identity transform. It shares its signature with TranformToX
        /// and TranformToXZ, so any of the three can be passed where a method from BoundingPlanes
        /// to Transform is expected.
        /// </summary>
        public static Transform VoidTransform(BoundingPlanes bp)
        {
            return Transform.Identity;
        }

        public static Transform TranformToX(BoundingPlanes bp)
        {
            // Uses only the normal of the Right plane. bp and bp.Right are dereferenced, so both
            // must be non-null.
            return TransformUtils.GetTransformToXPlane(bp.Right.Normal);
        }

        public static Transform TranformToXZ(BoundingPlanes bp)
        {
            // Uses the Right and Front plane normals, in that order. bp and both planes are
            // dereferenced, so none may be null.
            return TransformUtils.GetTransformToXZPlane(bp.Right.Normal, bp.Front.Normal);
        }

        /// <summary>
        /// Chooses the bounding-plane provider for each saw type. WEINMANN_BTLx, WEINMANN_BTL, WEINMANN_BTL_CLT and
        /// EasyFrame pass no flipper and set the fourth argument true except for CltPanel.
        /// WEINMANN_WUP, RandekCDT4 and WEINMANN_WUP_ST use the Wup flipper, and Hundegger_BVX2_Paneling uses the CLT panel
        /// flipper, which also receives hostType. Both flipper branches pass false for both flags,
        /// and every other saw type passes no flipper, false and true.
        /// </summary>
        public static IParsedFrameBoundingPlanesProvider CreateHostBoundingPlanesProvider(DocumentContainer docH,
            CncType sawType, HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // hostType is passed to every branch as the last argument, and the CLT panel flipper
            // receives it as well.
            switch (sawType)
            {
                case CncType.WEINMANN_BTLx:
                case CncType.WEINMANN_BTL:
                case CncType.WEINMANN_BTL_CLT:
                    // With HostType.Frame the fourth argument is true; with HostType.CltPanel it
                    // is false.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, 
                        hostType != HostType.CltPanel, true, hostType);
                case CncType.WEINMANN_WUP:
                case CncType.RandekCDT4:
                case CncType.WEINMANN_WUP_ST:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, new CncFrameBoundaryFliperWup(docH),
                        false, false, hostType);
                case CncType.Hundegger_BVX2_Paneling:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, 
                        new CncFrameBoundaryFliperBvxCltPanels(docH, hostType), false, false, hostType);
                // EasyFrame gets the same arguments as the three WEINMANN BTL cases. It is a
                // separate case, so a change to those does not reach it.
                case CncType.EasyFrame:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, 
                        hostType != HostType.CltPanel, true, hostType);
                default:
                    // Covers Hundegger_BVX, Randek and any saw type not listed, including those
                    // CreateHostFrameAnalyzer rejects. Randek with CltPanel, for example, gets no
                    // flipper, false, true and CltPanel.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, false, true, hostType);
            }
        }
    }
}
