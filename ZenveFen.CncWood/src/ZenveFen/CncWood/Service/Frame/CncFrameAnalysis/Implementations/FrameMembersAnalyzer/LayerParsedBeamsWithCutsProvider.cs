/*
 * Turns the Revit elements of one frame layer into parsed beams that carry their machining cuts,
 * markings and corner points. Provide takes the layer's elements, or the layer's excluded beams
 * when it has none, and passes them through AnalyzeMembers. AnalyzeMembers parses each element,
 * gathers its initial cutouts from structural details and from its own faces, and then runs the
 * chained cuts parser. Once the members are parsed, Provide collects connected-beam markings,
 * parses the structural connection details and attaches them to their host beams, and computes
 * corner points as its last step. The analysis changes the parsed beams in place, and a wedge cut
 * can delete a document element inside a sub-transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.CutParsers;
using ZenveFen.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.MemberModelProviders;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.DataService;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.Utils;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.ValueObjects.Extensions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Utilities;
using PointUtils = ZenveFen.Geometry.PointUtils;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer {
    /// <summary>
    /// Serves both provider interfaces through the one Provide method. Every collaborator comes in
    /// through the constructor, and the class only reads these fields afterwards.
    /// </summary>
    public class
        LayerParsedBeamsWithCutsProvider : ILayerParsedBeamsWithCutsProvider,
            IValueProvider<BeamsLayerAnalyzerArgs, IEnumerable<IParsedBeamWithCuts>> {
        private readonly DocumentContainer _docH;
        private readonly FrameAnalyzerConfiguration _frameAnalyzerConfig;

        /// <summary>
        /// Picks a beam parser from the frame and the element. AnalyzeMembers uses it for the first
        /// parse, and RecalculateBoundingPlanes uses it again to parse the beam a second time after
        /// a wedge element is deleted.
        /// </summary>
        protected readonly
            IValueProvider<BeamParserProviderArgs,
                GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IBeamParserBase> _parsedBeamProviderProvider;

        protected readonly ICutsPrecollector _initialCutsCollector;
        private readonly IMarkingInfoCollector _markingCollector;
        /// <summary>
        /// The beam-ends collector and the whole-beam collector share one interface and run one
        /// after the other on the same beam. Both calls use the null-conditional operator, so
        /// either collector can be left null.
        /// </summary>
        private readonly ICutsByDetailOnBeamCollector _cutsByDetailOnBeamEndsCollector;
        private readonly ICutsByDetailOnBeamCollector _cutsByDetailOnBeamCollector;
        private readonly IConnectedParsedBeamsCollector _beamConnectedElementsCollector;
        /// <summary>
        /// Supplies extra markings, and only for beams that TotalFrameUtils reports as top-most
        /// plates of the layer's total frames. These markings are added after the config filter has
        /// run.
        /// </summary>
        private readonly IMarkingInfoCollector _topPlatesExternalIntersectionsMarkingsProvider;
        private readonly IBeamBoundaryPointsCalculatorByFrame _boundaryPointsCalculator;
        private readonly IChainedCutsParser _cutsParser;
        private readonly IParsedBeamCutsFactory _parsedBeamFactory;
        /// <summary>
        /// Runs on each parsed beam's bounding planes before the detail collectors and the face
        /// precollector look at the beam.
        /// </summary>
        protected readonly Action<BoundingPlanes> _setStartPlaneFunc;
        private readonly ICuttingDetailFacesParser _cuttingDetailFacesParser;

        /// <summary>
        /// Stores the references without checking them. A null in any collaborator that is called
        /// without "?." only shows up as an exception when that collaborator is first used.
        /// </summary>
        public
            LayerParsedBeamsWithCutsProvider( DocumentContainer docH,
                                             FrameAnalyzerConfiguration frameAnalyzerConfig,
                                             IValueProvider<BeamParserProviderArgs,
                                                 GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.
                                                 IBeamParserBase>
                                                 parsedBeamProviderProvider,
                                             ICutsPrecollector initialCutsCollector,
                                             IMarkingInfoCollector markingCollector,
                                             ICutsByDetailOnBeamCollector cutsByDetailOnBeamEndsCollector,
                                             ICutsByDetailOnBeamCollector cutsByDetailOnBeamCollector,
                                             IConnectedParsedBeamsCollector beamConnectedElementsCollector,
                                             IMarkingInfoCollector topPlatesExternalIntersectionsMarkingsProvider,
                                             IBeamBoundaryPointsCalculatorByFrame boundaryPointsCalculator,
                                             IChainedCutsParser cutsParser,
                                             IParsedBeamCutsFactory parsedBeamFactory,
                                             Action<BoundingPlanes> setStartPlaneFunc,
                                             ICuttingDetailFacesParser cuttingDetailFacesParser ) {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _parsedBeamProviderProvider = parsedBeamProviderProvider;
            _initialCutsCollector = initialCutsCollector;
            _markingCollector = markingCollector;
            _cutsByDetailOnBeamEndsCollector = cutsByDetailOnBeamEndsCollector;
            _cutsByDetailOnBeamCollector = cutsByDetailOnBeamCollector;
            _beamConnectedElementsCollector = beamConnectedElementsCollector;
            _topPlatesExternalIntersectionsMarkingsProvider = topPlatesExternalIntersectionsMarkingsProvider;
            _boundaryPointsCalculator = boundaryPointsCalculator;
            _cutsParser = cutsParser;
            _parsedBeamFactory = parsedBeamFactory;
            _setStartPlaneFunc = setStartPlaneFunc;
            _cuttingDetailFacesParser = cuttingDetailFacesParser;
        }

        /// <summary>
        /// Never returns null: a layer with no elements, or members that all fail to parse, gives
        /// an empty list.
        /// </summary>
        public IEnumerable<IParsedBeamWithCuts> Provide( BeamsLayerAnalyzerArgs item ) {
            List<Element> frameMembers = item.Layer.LayerElements;
            // When the layer has no regular elements, its excluded beams are analyzed in their
            // place.
            if (CollectionUtils.IsNullOrEmptyIList(frameMembers))
                frameMembers = item.Layer.ExcludedLayerBeams;
            if (!CollectionUtils.IsNullOrEmptyIList(frameMembers)) {
                List<IParsedBeamWithCuts> parsedMembers =
                    AnalyzeMembers(item.ParsedFrame, item.Layer, frameMembers, "AnalyzingFrameBeamMembers");
                if (!CollectionUtils.IsNullOrEmptyIList(parsedMembers)) {
                    // Runs before the structural connection members are added to the list, so
                    // those members get no connected-beam search and no markings.
                    CollectConnectedBeamsPositionInfo(item.ParsedFrame, item.Layer, _frameAnalyzerConfig, parsedMembers);
                    if (_frameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodenDetails&&  !CollectionUtils.IsNullOrEmptyIList(item.Layer.LayerStrucutralConnectionElements)) {
                        // RemoveAll changes the layer's own list, so the details the filter
                        // rejects stay out of it for anything that reads the layer later.
                        if(_frameAnalyzerConfig.FrameDetailsFiltering!=null)
                            item.Layer.LayerStrucutralConnectionElements.RemoveAll(x => !this._frameAnalyzerConfig.FrameDetailsFiltering.Belongs(x));
                        if (!CollectionUtils.IsNullOrEmptyIList(item.Layer.LayerStrucutralConnectionElements)) {
                            List<IParsedBeamWithCuts> parsedStructuralConnectionMembers = AnalyzeMembers(item.ParsedFrame, item.Layer,
                                item.Layer.LayerStrucutralConnectionElements,
                                "AnalyzingFrameDetailMembers");
                            if (!CollectionUtils.IsNullOrEmptyIList(parsedStructuralConnectionMembers)) {
                                // Host links are set up before the lists are merged, so only the
                                // beam members receive HostedDetails.
                                CollectStructuralDetailsForBeams(parsedMembers, parsedStructuralConnectionMembers);
                                parsedMembers.AddRange(parsedStructuralConnectionMembers);
                            }
                        }
                    }

                    // Runs after the merge, so the beam members and the detail members both get
                    // CornerPoints.
                    parsedMembers.ForEach(pb => CalculateBoundaryPoints(pb.ParsedBeam, item.ParsedFrame));
                    return parsedMembers;
                }
            }

            return new List<IParsedBeamWithCuts>();
        }

        /// <summary>
        /// Each element goes through these steps: parse, optional nominal-size check, start-plane
        /// callback, detail-based cutouts, face-based cutouts, and chained cut parsing. An element
        /// whose parser returns null is skipped, so the result can be shorter than members. Pad
        /// nailing runs last because it needs every parsed member of the batch.
        /// </summary>
        public virtual List<IParsedBeamWithCuts> AnalyzeMembers( IParsedHost parsedFrame, FrameLayerM layer,
                                                                List<Element> members, string progressMlCode ) {
            List<IParsedBeamWithCuts> parsedMembers = new List<IParsedBeamWithCuts>();
            int processedMembersCount = 0;
            foreach (Element e in members) {
                // The message gets the running index, the total count and the element id, for
                // example 3, 10 and the id for the third of ten elements. The comment is cleared
                // again before the method returns.
                ProgressUtilities.SetComment(
                    ProgressMessagesService.GetFormattedMessage(progressMlCode,
                        new List<object> {(++processedMembersCount), members.Count, e.Id.IntegerValue}), false);
                IParsedBeam parsedBeam = _parsedBeamProviderProvider
                    .Provide(new BeamParserProviderArgs(parsedFrame, e)).Parse(e,
                        parsedFrame.Frame.FrameVectors.AppliedTransform);
                if (parsedBeam != null) {
                    if(parsedFrame.Frame.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportByNominalSize==true)
                        SetDistanceCalculationByNominalSizeIfNeeded(parsedBeam);
                    _setStartPlaneFunc(parsedBeam.BP);
                    // Starts with an empty list that the two detail collectors below add to.
                    parsedBeam.InitialCutouts = new List<CutInfo>();
                    _cutsByDetailOnBeamEndsCollector?.SearchForStructuralConnectorsOnBeam(parsedBeam);
                    _cutsByDetailOnBeamCollector?.SearchForStructuralConnectorsOnBeam(parsedBeam);
                    // A shallow copy of the list, so the RemoveAll further down leaves
                    // parsedBeam.Faces as it is.
                    List<FaceInfo> facesForCuts = parsedBeam.Faces.Select(x => x).ToList();
                    List<FaceInfo> facesInCutsByDetails = new List<FaceInfo>();
                    if (!CollectionUtils.IsNullOrEmptyIList(parsedBeam.InitialCutouts)) {
                        // When any mortise-by-detail cut is present, the left and right bounding
                        // planes are corrected before the detail faces are analyzed against the
                        // beam.
                        if (parsedBeam.InitialCutouts.Any(x => x.Type == CutType.MortiseByDetailCut))
                            parsedBeam.BP = TenonByMortiseDetailCutParser.CorrectLeftRightBoundingPlanes(parsedBeam);
                        foreach (CutInfo cut in parsedBeam.InitialCutouts) {
                            // Wedge cuts are not used for faces here. A wedge cut is handled by
                            // RecalculateBoundingPlanes after all the cutouts are known.
                            if (cut.CuttingElement != null && cut.Type!=CutType.WedgeCut) {
                                Element structuralElement = cut.CuttingElement;
                                // When the cutting element is nested inside the element it is
                                // hosted on, the parent's SuperComponent is the element whose
                                // faces are analyzed.
                                if (CutsByDetailsHelperUtils.IsNestedInsideHosted(e, cut.CuttingElement))
                                    structuralElement = (cut.CuttingElement as FamilyInstance)
                                                        .SuperComponent;

                                List<FaceInfo> faces = _cuttingDetailFacesParser.AnalyzeDetailForFaces(parsedBeam,
                                    structuralElement,
                                    parsedFrame.Frame.FrameVectors.AppliedTransform);
                                if (!CollectionUtils.IsNullOrEmptyIList(faces)) {
                                    cut.CutFaces = faces;
                                    facesInCutsByDetails.AddRange(faces);
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(facesInCutsByDetails)) {
                            // Detail faces that CheckIfFacePlaneCutIsClean accepts against the
                            // beam faces, with tolerance 0.00985, leave the exclusion set. Every
                            // detail face still in the set is then removed from facesForCuts by
                            // GUID, so the precollector does not see it.
                            facesInCutsByDetails.RemoveAll(x => CutInfo.CheckIfFacePlaneCutIsClean(x, facesForCuts, 0.00985));
                            facesForCuts.RemoveAll(x => facesInCutsByDetails.Any(fi => fi.GUID == x.GUID));
                        }
                    }

                    // Covers the case where a collector has set InitialCutouts to null. Otherwise
                    // the list is filtered by the configured saw type.
                    if (parsedBeam.InitialCutouts == null)
                        parsedBeam.InitialCutouts = new List<CutInfo>();
                    else
                        parsedBeam.InitialCutouts = FilterCutsByDetailsBySaw(parsedBeam.InitialCutouts);

                    List<CutInfo> possibleCuts = _initialCutsCollector.CollectPossibleCuts(parsedBeam, facesForCuts);
                    // Drops each possible cut whose faces all belong to detail cuts. A cut with
                    // even one face outside that set stays. A cut with no faces at all is dropped
                    // too, because All is true on an empty sequence.
                    possibleCuts.RemoveAll(ic => ic.AllFaces.All(fi => facesInCutsByDetails.Any(fic => fic.GUID == fi.GUID)));
                    
                    parsedBeam.InitialCutouts.AddRange(possibleCuts);
                    
                    // Passes the parent frame's vectors, or null when the layer or its parent
                    // frame is missing.
                    parsedBeam.FrameVectors(layer?.ParentFrame?.FrameVectors);
                    // Gives every cutout a reference back to the beam it belongs to.
                    parsedBeam.InitialCutouts?.ForEach(x => x.HostSolidData = parsedBeam);
                    // When there are several wedge cuts, Find passes only the first one.
                    if (parsedBeam.InitialCutouts.Any(x => x.Type == CutType.WedgeCut))
                        RecalculateBoundingPlanes(parsedFrame, parsedBeam,
                            parsedBeam.InitialCutouts.Find(x => x.Type == CutType.WedgeCut));
                    IParsedBeamWithCuts parsedBeamWithCuts = AnalyzeBeamModelForCuts(parsedBeam);
                    parsedMembers.Add(parsedBeamWithCuts);
                }
            }

            // Pad nailing needs the config switch and at least one top or bottom pad in the layer.
            // The nailing cuts are added to Cuts after AnalyzeBeamModelForCuts, so they skip its
            // duplicate check.
            if (_frameAnalyzerConfig.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings?.PerformPadsNailing==true) {
                if (layer.LayerTopPads?.Count > 0 ||
                    layer.LayerBottomPads?.Count > 0) {
                    foreach (IParsedBeamWithCuts beamWithCuts in parsedMembers) {
                        if (layer.MemberIsPad(beamWithCuts.ParsedBeam.E)) {
                            List<ICut> padNailingCuts =
                                CalculateNailingForPad(beamWithCuts, parsedMembers, parsedFrame, layer);
                            if (padNailingCuts != null) {
                                beamWithCuts.Cuts.AddRange(padNailingCuts);
                            }
                        }
                    }
                }
            }

            ProgressUtilities.SetComment("", false);
            return parsedMembers;
        }

        /// <summary>
        /// Changes the given list in place and returns that same list. The ЧЗГ1224 type loses its
        /// saw-cut-by-detail cuts, and the ЧЗГ2514 and ЧЗГ2016 types lose their multi-saw cuts. Any
        /// other type leaves the list as it was, and so does an exception while reading the type.
        /// </summary>
        private List<CutInfo> FilterCutsByDetailsBySaw(List<CutInfo> parsedBeamInitialCutouts) {
            try {
                if (Core.SawType == ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ЧЗГ1224)
                    parsedBeamInitialCutouts.RemoveAll(x => x.Type == CutType.SawCutByDetail);
                else if (Core.SawType == ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ЧЗГ2514 ||
                         Core.SawType == ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ЧЗГ2016)
                    parsedBeamInitialCutouts.RemoveAll(x => x.Type == CutType.MultiSawCut);
            }
            catch (Exception e) {
            }

            return parsedBeamInitialCutouts;
        }

        /// <summary>
        /// Only applies when both nominal sizes are non-zero. The flag is then set if either solid
        /// dimension differs from the distance between the matching original bounding planes. For
        /// example, planes 3.5 apart against a solid width of 3.6 sets UseBpOriginalGeometry. When
        /// the dimensions match, the flag is left untouched.
        /// </summary>
        private void SetDistanceCalculationByNominalSizeIfNeeded(IParsedBeam parsedBeam) {
            try {
                double nsW = parsedBeam.NominalW();
                double nsH = parsedBeam.NominalH();
                if (!nsW.IsDoublesEqual(0) && !nsH.IsDoublesEqual(0)) {
                    double modelW = parsedBeam.BpOriginalGeometry.Back.DistanceTo(parsedBeam.BpOriginalGeometry.Front);
                    double modelH = parsedBeam.BpOriginalGeometry.Top.DistanceTo(parsedBeam.BpOriginalGeometry.Bottom);
                    double forgeW = parsedBeam.W_by_Solids;
                    double forgeH = parsedBeam.H_by_Solids;
                    if (!forgeW.IsDoublesEqual(modelW) || !forgeH.IsDoublesEqual(modelH))
                        parsedBeam.UseBpOriginalGeometry = true;
                }
            }
            catch (Exception exception) {
            }
        }

        private List<ICut> CalculateNailingForPad( IParsedBeamWithCuts pad,List<IParsedBeamWithCuts> parsedMembers, IParsedHost parsedFrame,
                                                  FrameLayerM layer) {
            // Builds a new nailing parser for every pad, passing it the whole batch of members so
            // it can find neighbours.
            return new PadsNailingCutParser(_frameAnalyzerConfig).Calculate(pad, parsedMembers, parsedFrame, layer);
        }

        /// <summary>
        /// Only acts on a wedge cut whose element direction is parallel to the left plane's normal,
        /// in either sense, within 0.0001. The wedge element is deleted inside a sub-transaction
        /// and the document is regenerated so the beam can be parsed again without it. Afterwards
        /// the old planes go to BPInitial and the newly parsed planes to BPOriginal, while BP
        /// itself is left as it was. If the second parse yields no planes, neither field changes.
        /// Any exception ends the method without further steps.
        /// </summary>
        private void RecalculateBoundingPlanes( IParsedHost parsedFrame, IParsedBeam parsedBeam, CutInfo cut ) {
            try {
                if (cut.Type == CutType.WedgeCut) {
                    Curve curve = cut.CuttingElement.GetLocationCurveCurve();
                    if (curve!= null &&
                        curve.Direction().AreEqualInAnyDirection(parsedBeam.BP.Left.Normal, 0.0001)) {
                        _docH.StartSubTransaction(null);
                        DocumentUtils.DeleteElement(cut.CuttingElement);
                        _docH.RegenerateDocument();
                        IParsedBeam newParsedBeam = _parsedBeamProviderProvider
                            .Provide(new BeamParserProviderArgs(parsedFrame, parsedBeam.E)).Parse(parsedBeam.E,
                                parsedFrame.Frame.FrameVectors.AppliedTransform);
                        if (newParsedBeam?.BP != null) {
                            parsedBeam.BPInitial = parsedBeam.BP;
                            parsedBeam.BPOriginal = newParsedBeam.BP;
                        }
                        _docH.CommitSubTransaction(true, false);
                        _docH.RegenerateDocument();
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Drops duplicates with AreEqual and keeps the first of each equal group, comparing each
        /// cut with every cut already kept. A null or empty parse result gives the factory an empty
        /// list.
        /// </summary>
        protected IParsedBeamWithCuts AnalyzeBeamModelForCuts( IParsedBeam beamM ) {
            List<ICut> allCuts = _cutsParser.AnalyzeElementForCuts(beamM);
            List<ICut> allCutsValidated = new List<ICut>();
            if (!CollectionUtils.IsNullOrEmptyIList(allCuts))
                foreach (ICut cutValidation in allCuts) {
                    if (!allCutsValidated.Any(x => x.AreEqual(cutValidation)))
                        allCutsValidated.Add(cutValidation);
                }

            return _parsedBeamFactory.Create(beamM, allCutsValidated);
        }

        protected void CalculateBoundaryPoints( IParsedBeam pb, IParsedHost parsedFrame ) {
            pb.CornerPoints = _boundaryPointsCalculator.Calculate(parsedFrame, pb);
        }

        public void CollectConnectedBeamsPositionInfo( IParsedHost parsedFrame, FrameLayerM layer,
                                                      FrameAnalyzerConfiguration frameAnalyzerConfig,
                                                      List<IParsedBeamWithCuts> parsedMembers ) {
            // The whole pass runs only when at least one of the four position-printing or marking
            // flags for plates or studs is on.
            if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions ||
                frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers ||
                frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers) {
                List<IParsedBeamWithCuts> allBeams = parsedMembers.Select(x => x).ToList();
                if (!CollectionUtils.IsNullOrEmptyIList(layer.ExcludedLayerBeams)) {
                    // Excluded beams that are not already in the batch are parsed so they can act
                    // as neighbours. Markings are still computed only for the members passed in.
                    // The parse also reports progress and can add pad nailing for those beams.
                    List<Element> excludedBeams =
                        layer.ExcludedLayerBeams.FindAll(x =>
                            !parsedMembers.Any(m => m.ParsedBeam.E.UniqueId == x.UniqueId));
                    if (!CollectionUtils.IsNullOrEmptyIList(excludedBeams)) {
                        List<IParsedBeamWithCuts> analyzeMembers = AnalyzeMembers(parsedFrame, layer, excludedBeams,
                            "AnalyzingFrameBeamMembers");
                        if (!CollectionUtils.IsNullOrEmptyIList(analyzeMembers)) {
                            allBeams.AddRange(analyzeMembers);
                        }
                    }
                }

                List<FamilyInstance> topPlates = TotalFrameUtils.GetAllTopMostPlates(_docH.Doc,
                    layer.LayerTotalFrames);

                foreach (IParsedBeamWithCuts parsedMember in parsedMembers) {
                    // Neighbours are searched among all beams, including the excluded ones parsed
                    // above.
                    parsedMember.ParsedBeam.ConnectedBeams = _beamConnectedElementsCollector.CollectConnectedBeams(
                        parsedMember.ParsedBeam,
                        allBeams.Select(x => x.ParsedBeam).ToList());
                    parsedMember.ParsedBeam.BeamMarkings(
                        _markingCollector.CalculateBeamMarkings(parsedMember.ParsedBeam));
                    if (!CollectionUtils.IsNullOrEmptyIList(parsedMember.ParsedBeam.BeamMarkings())) {
                        // The full beam set is passed on, so IsValidMarking can find the saw cuts
                        // of excluded neighbours as well.
                        List<MarkingInfo> filteredMarkingInfos = FilterMarkingsByConfig(frameAnalyzerConfig,
                            parsedMember,
                            allBeams, parsedMember.ParsedBeam.BeamMarkings());
                        parsedMember.ParsedBeam.BeamMarkings(filteredMarkingInfos);
                    }

                    // Top-plate markings are added after the filter, so the naming-rule checks
                    // never remove them.
                    if (topPlates != null && topPlates.Any(x => x.UniqueId == parsedMember.ParsedBeam.E.UniqueId)) {
                        List<MarkingInfo> additionalMarkings =
                            _topPlatesExternalIntersectionsMarkingsProvider?.CalculateBeamMarkings(
                                parsedMember.ParsedBeam);
                        if (!CollectionUtils.IsNullOrEmptyIList(additionalMarkings)) {
                            List<MarkingInfo> allMarkingsForContainer =
                                parsedMember.ParsedBeam.BeamMarkings();
                            allMarkingsForContainer.AddRange(additionalMarkings);
                            parsedMember.ParsedBeam.BeamMarkings(allMarkingsForContainer);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The beam being marked decides whether filtering applies at all. If its rule has
        /// EnableMarkPositionMembers off, the result is an empty list and every marking is dropped.
        /// Otherwise each marking is checked against the rule for the type of the beam that marking
        /// refers to. If an exception occurs, the unfiltered list is returned.
        /// </summary>
        private List<MarkingInfo> FilterMarkingsByConfig( FrameAnalyzerConfiguration frameAnalyzerConfig,
                                                         IParsedBeamWithCuts parsedBeamWithCuts,
                                                         List<IParsedBeamWithCuts> parsedMembers,
                                                         List<MarkingInfo> markingInfos ) {
            try {
                List<MarkingInfo> validMarkingInfos = new List<MarkingInfo>();
                bool printRuleForStuds = parsedBeamWithCuts.ParsedBeam.E.IsStudByContainsOrEmptyUsage();
                NamingRuleCommon rule = printRuleForStuds
                    ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                    : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule;
                if (rule.EnableMarkPositionMembers) {
                    foreach (MarkingInfo markingInfo in markingInfos) {
                        NamingRuleCommon curentRule = markingInfo.Beam.E.IsStudByContainsOrEmptyUsage()
                            ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                            : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule;
                        if (IsValidMarking(curentRule, parsedBeamWithCuts, parsedMembers, markingInfo))
                            validMarkingInfos.Add(markingInfo);
                    }
                }

                return validMarkingInfos;
            }
            catch {
            }

            return markingInfos;
        }

        /// <summary>
        /// Runs two checks and passes only if both do. First, the other beam's fence-side normal is
        /// projected onto this beam's plane at the marking position, and the result must be
        /// parallel to this beam's fence-side normal, unless the rule allows rotated elements.
        /// Second, unless the rule allows cut ends, at least one edge point of the other beam's saw
        /// cuts at the marked end must lie on that plane within 0.001. An exception returns false.
        /// </summary>
        private bool IsValidMarking( NamingRuleCommon rule, IParsedBeamWithCuts parsedBeamWithCuts,
                                    List<IParsedBeamWithCuts> parsedMembers, MarkingInfo mi ) {
            try {
                Plane positionPlane = parsedBeamWithCuts.ParsedBeam.BP.GetBoundingPlaneByPosition(mi.Position);
                XYZ localFrameNormalIntersection =
                    VectorUtils.GetVectorOnPlane(mi.Beam.BP.FenceSide.Normal, positionPlane);
                if (!rule.IncludeRotatedPrintElementPositions &&
                    !VectorUtils.IsVectorsEqualAnySideByPointCompare(
                        localFrameNormalIntersection, parsedBeamWithCuts.ParsedBeam.BP.FenceSide.Normal, 0.0001)) {
                    return false;
                }

                if (!rule.IncludeWithCutEndsPrintElementPositions) {
                    IParsedBeamWithCuts parsedBeamParsedBeamCuts = parsedMembers.Find(x =>
                        x.ParsedBeam.E.UniqueId == mi.Beam.E.UniqueId);
                    // If the other beam is not in the set, or has no saw cut at that end, the
                    // cut-end check is skipped and the marking passes.
                    if (parsedBeamParsedBeamCuts != null) {
                        List<ICut> beamEndSawCuts = parsedBeamParsedBeamCuts.Cuts.FindAll(x =>
                            x.Type == CutType.SawCut && x.CutData.Position == mi.BeamEndPosition);
                        if (!CollectionUtils.IsNullOrEmptyIList(beamEndSawCuts)) {
                            List<XYZ> cutPointData = new List<XYZ>();
                            foreach (ICut beamEndSawCut in beamEndSawCuts) {
                                foreach (FaceInfo fi in beamEndSawCut.CutData.AllFaces) {
                                    List<XYZ> cutPoints = fi.EdgesAll.GetEdgesAsCurves().GetPointsOfCurves();
                                    cutPointData.AddRange(cutPoints);
                                }
                            }

                            // Duplicate points are removed because neighbouring faces share edges
                            // and so produce the same points more than once.
                            cutPointData = PointUtils.GetDistinctPoints(cutPointData);
                            if (!cutPointData.Any(p => PlaneUtils.IsPointOnPlane(p, positionPlane, 0.001))) {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
            catch {
            }

            return false;
        }

        /// <summary>
        /// A detail is attached to a beam when the detail's family-instance Host id equals the
        /// beam's element id. A beam with no matching details keeps its previous HostedDetails.
        /// Details without a matching host stay unattached but are still added to the result by
        /// Provide.
        /// </summary>
        private void CollectStructuralDetailsForBeams( List<IParsedBeamWithCuts> parsedMembers,
                                                      List<IParsedBeamWithCuts> parsedStructuralConnectionMembers ) {
            try {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedMembers) &&
                    !CollectionUtils.IsNullOrEmptyIList(parsedStructuralConnectionMembers)) {
                    foreach (IParsedBeamWithCuts parsedBeam in parsedMembers) {
                        List<IParsedBeamWithCuts> structuralDetails = parsedStructuralConnectionMembers.FindAll(x =>
                            (x.ParsedBeam.E as FamilyInstance)?.Host?.Id == parsedBeam.ParsedBeam.E.Id);
                        if (!CollectionUtils.IsNullOrEmptyIList(structuralDetails)) {
                            parsedBeam.HostedDetails = structuralDetails;
                        }
                    }
                }
            }
            catch (Exception e) {
            }
        }
    }
}
