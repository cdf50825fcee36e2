/*
 * Lazily builds one BeamParser from several geometry parsing parts and returns that same instance
 * to every caller, whichever host or beam each call names. The document container given to the
 * constructor is used only when that parser is first built.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    /// <summary>
    /// Supplies a single BeamParser with no frame position adjustment, created on the first call
    /// and cached.
    /// </summary>
    public class BeamParserProviderByMember : IValueProvider<BeamParserProviderArgs, IBeamParserBase>
    {
        /// <summary>
        /// Stays null until the first Provide call, and nothing here resets it, so one provider
        /// instance hands out one parser for its whole life.
        /// </summary>
        private IBeamParserBase _beamParser;
        /// <summary>
        /// Used only by the bounding faces parser factory while the parser is being built.
        /// </summary>
        private DocumentContainer _docH;

        public BeamParserProviderByMember(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // Arguments of later calls are ignored entirely once this check fails.
            if (_beamParser == null)
            {
                IPositionVectorsByFrameAdjuster adjuster = new PositionVectorsAdjusterEmpty();
                // Uses FrameBP from the first call's host for every later beam. FrameVectors stays
                // null because the adjuster is empty.
                _beamParser = new BeamParser(adjuster)
                {
                    PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                    SolidsExtractor = new JoinedSolidExtractor(),
                    BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                    BoundaryPlanesParser = new BoundingPlanesParser(),
                    BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                    FrameBP = args.ParsedHost.BP,
                    FrameVectors = null
                };
            }
            // Every call, the first included, returns this same reference, so any state inside the
            // parser is shared by all beams.
            return _beamParser;
        }
    }
}
