using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators
{
    /// <summary>
    /// Builds the provider of the calculator that gives an element's position vectors: the
    /// calculator of a beam on its location line, for every element.
    /// </summary>
    public class PositionVectorsCalculatorProviderFactory
    {
        public IValueProvider<Element, IPositionVectorsCalculator> Provide() => new BeamCalculatorProvider();

        private class BeamCalculatorProvider : IValueProvider<Element, IPositionVectorsCalculator>
        {
            private readonly IPositionVectorsCalculator _calculator = new BeamPositionVectorsCalculator();

            public IPositionVectorsCalculator Provide(Element item) => _calculator;
        }
    }
}
