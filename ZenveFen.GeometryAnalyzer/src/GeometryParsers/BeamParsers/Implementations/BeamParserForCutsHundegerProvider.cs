using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Gives the parser of beams with their cuts in the document.
    /// </summary>
    public class BeamParserForCutsHundegerProvider
    {
        private readonly DocumentContainer _docH;

        public BeamParserForCutsHundegerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserForCuts Provide() => new BeamParserForCutsHundeger(_docH);
    }
}
