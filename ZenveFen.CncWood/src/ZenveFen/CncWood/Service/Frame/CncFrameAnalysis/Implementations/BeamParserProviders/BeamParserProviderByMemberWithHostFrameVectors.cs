/*
 * Builds a single beam parser on the first Provide call and returns that same instance for every
 * later call, whatever arguments those calls carry. The first call's host therefore decides the
 * frame data used for all members. For wall, floor and roof hosts, the parser gets the parsed
 * host's bounding planes and frame vectors plus the matching position-vector adjuster. When the
 * member is itself the host, the code tries to rebuild the wall frame around the member's framing
 * host and derive bounding planes from its main layer. If none of these apply, the parser gets no
 * frame planes or vectors and an empty adjuster.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    public class BeamParserProviderByMemberWithHostFrameVectors : IValueProvider<BeamParserProviderArgs, IBeamParserBase>
    {
        private IBeamParserBase _beamParser;
        private DocumentContainer _docH;
        private IPositionVectorsByFrameAdjuster _wallAdjuster;
        private IPositionVectorsByFrameAdjuster _floorAdjuster;
        private IPositionVectorsByFrameAdjuster _roofAdjuster;

        /// <summary>
        /// Any adjuster left null falls back to BeamPositionVectorsByFrameRightAdjuster, so by
        /// default wall, floor and roof hosts all adjust the same way.
        /// </summary>
        public BeamParserProviderByMemberWithHostFrameVectors(DocumentContainer docH, IPositionVectorsByFrameAdjuster wallAdjuster = null, IPositionVectorsByFrameAdjuster floorAdjuster = null, IPositionVectorsByFrameAdjuster roofAdjuster = null)
        {
            _docH = docH;
            _wallAdjuster = wallAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
            _floorAdjuster = floorAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
            _roofAdjuster = roofAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // The parser is built once and nothing resets _beamParser, so parsing against a
            // different host's frame takes a new provider instance.
            if (_beamParser == null)
            {
                BoundingPlanes bp = null;
                FrameVectorBase frameVectors = null;
                // These defaults stay when no branch below assigns: an empty adjuster and null
                // bounding planes and frame vectors.
                IPositionVectorsByFrameAdjuster adjuster = new PositionVectorsAdjusterEmpty();


                // The checks run in order and the first matching host kind wins. The
                // member-equals-host branch is tried only when the host is not a wall, floor or
                // roof.
                if (args.ParsedHost.Frame.HostElement is Wall)
                {
                    adjuster = _wallAdjuster;
                    bp = args.ParsedHost.BP;
                    frameVectors = args.ParsedHost.Frame.FrameVectors;
                }
                else if (args.ParsedHost.Frame.HostElement is Floor)
                {
                    adjuster = _floorAdjuster;
                    bp = args.ParsedHost.BP;
                    frameVectors = args.ParsedHost.Frame.FrameVectors;
                }
                else if (args.ParsedHost.Frame.HostElement is RoofBase)
                {
                    adjuster = _roofAdjuster;
                    bp = args.ParsedHost.BP;
                    frameVectors = args.ParsedHost.Frame.FrameVectors;
                }
                else if (args.E.UniqueId == args.ParsedHost?.Frame?.HostElement?.UniqueId)
                {
                    var member = args.E;
                    // The as cast gives null when the result is not a FramingHost, and the
                    // null-conditional check below then skips the branch.
                    var framingHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(member) as FramingHost;
                    if (framingHost?.DirectFrameHost is Wall)
                    {
                        var memberFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(member);
                        if (memberFrame != null)
                        {
                            var wallAndFrames = new WallAndFrames(framingHost);
                            // Rebuilds a full CNC frame structure for the member's wall so that
                            // its layers and frame vectors can be used.
                            var wallFrame = CncFrame.CreateCncFrameStructure(_docH, wallAndFrames);
                            if (wallFrame != null)
                            {
                                // собираем бруски в своих слоях
                                foreach (var layer in wallFrame.Layers)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerTotalFrames))
                                    {
                                        // Fills each layer's elements with the wooden, non-empty
                                        // members of its frames, passing Core.Material. Layers
                                        // with no frames keep their existing elements.
                                        layer.LayerElements = TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers(_docH.Doc, layer.LayerTotalFrames, Core.Material);
                                    }
                                }

                                // проверяем является ли frame из хранилища главным слоем
                                var mainLayer = wallFrame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                                if (mainLayer != null && !CollectionUtils.IsNullOrEmptyIList(mainLayer.LayerMainElements))
                                {
                                    // Bounding planes come from the main layer's elements, its PI
                                    // and PE, and the rebuilt wall's frame vectors. A null result
                                    // leaves the defaults in place.
                                    var bpTemp = ModelParsingUtils.DefineBoundingPlanesByMainFrame(mainLayer.LayerMainElements, mainLayer.PI, mainLayer.PE, wallFrame.FrameVectors, true);
                                    if (bpTemp != null)
                                    {
                                        // Only on success does this branch switch to the right
                                        // adjuster and use the rebuilt wall's frame vectors.
                                        adjuster = new BeamPositionVectorsByFrameRightAdjuster();
                                        bp = bpTemp;
                                        frameVectors = wallFrame.FrameVectors;
                                    }
                                }
                            }
                        }
                    }
                }

              
                // BeamParser takes the chosen adjuster in its constructor and the frame planes and
                // vectors as properties. These stay null when no branch above set them.
                _beamParser = new BeamParser(adjuster)
                {
                    PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                    SolidsExtractor = new JoinedSolidExtractor(),
                    BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                    BoundaryPlanesParser = new BoundingPlanesParser(),
                    BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                    FrameBP = bp,
                    FrameVectors = frameVectors
                };
            }
            return _beamParser;
        }
    }
}
