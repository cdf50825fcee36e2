using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers
{
    /// <summary>
    /// Builds the provider of the parser that sorts an element's faces onto its bounding planes:
    /// the same parser for every element of the document.
    /// </summary>
    public class BoundingFacesParserProviderFactory
    {
        private readonly DocumentContainer _docH;

        public BoundingFacesParserProviderFactory(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IValueProvider<Element, BoundingFacesParser> Provide() => new SameParserProvider();

        private class SameParserProvider : IValueProvider<Element, BoundingFacesParser>
        {
            private readonly BoundingFacesParser _parser = new BoundingFacesParser();

            public BoundingFacesParser Provide(Element item) => _parser;
        }
    }
}
