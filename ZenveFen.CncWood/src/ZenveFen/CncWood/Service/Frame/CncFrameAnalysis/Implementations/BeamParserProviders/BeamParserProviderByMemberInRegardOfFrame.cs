/*
 * Supplies the beam parser for a member of a parsed host. It creates one parser per host element
 * and caches it by the host's UniqueId, so all members of the same host share that parser. The
 * parser kind depends on the host. Views and family instances get a parser that transforms
 * geometry to the world XYZ base with its left point at zero. Other hosts get a WUP parser that
 * works relative to the host frame's vectors.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    public class BeamParserProviderByMemberInRegardOfFrame : IValueProvider<BeamParserProviderArgs, IBeamParserBase>
    {
        /// <summary>
        /// The cache is keyed by the host element's UniqueId rather than by member. Entries are
        /// never removed, so they last as long as the provider.
        /// </summary>
        private Dictionary<string, IBeamParserBase> _beamParsersCache = new Dictionary<string, IBeamParserBase>();
        private DocumentContainer _docH;

        public BeamParserProviderByMemberInRegardOfFrame(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // Only the host selects the cache entry; the member in the arguments does not change
            // which parser comes back.
            if (!_beamParsersCache.ContainsKey(args.ParsedHost.Frame.HostElement.UniqueId))
            {
                IBeamParserBase parser = null;
                if (args.ParsedHost.Frame.HostElement is View || args.ParsedHost.Frame.HostElement is FamilyInstance)
                {
                    // Примечание: Вся вспомогательная геометрия выбирается без трансформаций (соосной с мировой системой координат).
                    // Вся логика в parser'ах основана на геометрии без трансформаций.
                    parser = new BeamParserWithTransformToXYZBaseAndLeftPointOnZero()
                    {
                        PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                        SolidsExtractor = new JoinedSolidExtractor(),
                        BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                        BoundaryPlanesParser = new BoundingPlanesParser(),
                        BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide()
                    };
                }
                else
                {
                    // FrameVectors are taken from the arguments of the first member seen for this
                    // host and then stay fixed in the cached parser.
                    parser = new BeamParserInRegardOfFrameWup()
                    {
                        PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                        SolidsExtractor = new JoinedSolidExtractor(),
                        BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                        BoundaryPlanesParser = new BoundingPlanesParser(),
                        BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                        FrameVectors = args.ParsedHost.Frame.FrameVectors
                    };
                }
                _beamParsersCache[args.ParsedHost.Frame.HostElement.UniqueId] = parser;
            }
            return _beamParsersCache[args.ParsedHost.Frame.HostElement.UniqueId];
        }
    }
}
