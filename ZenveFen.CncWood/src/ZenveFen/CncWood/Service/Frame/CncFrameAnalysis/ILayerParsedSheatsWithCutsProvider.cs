using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    /// The parts (sheets) of a layer, parsed with their cuts.
    /// </summary>
    public interface ILayerParsedSheatsWithCutsProvider : IValueProvider<BeamsLayerAnalyzerArgs, IEnumerable<IParsedSheat>>
    {
    }
}
