using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>
    /// Builds the parser of a beam's bounding planes.
    /// </summary>
    public class BeamParserOnlyBoundigPlanesProvider
    {
        public IBeamParserBase Construct() => new BeamParserOnlyBoundigPlanes();
    }
}
