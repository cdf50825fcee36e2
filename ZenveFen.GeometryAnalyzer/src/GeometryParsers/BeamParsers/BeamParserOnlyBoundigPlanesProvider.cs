using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>
    /// Builds the parser of a beam's bounding planes; it reads the beam's own geometry, so it
    /// needs no document container.
    /// </summary>
    public class BeamParserOnlyBoundigPlanesProvider
    {
        public IBeamParserBase Construct() => new BeamParserOnlyBoundigPlanes();

        public IBeamParserBase Construct(DocumentContainer docH) => Construct();
    }
}
