using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    /// The members of a layer, parsed with their cuts.
    /// </summary>
    public interface ILayerParsedBeamsWithCutsProvider : IValueProvider<BeamsLayerAnalyzerArgs, IEnumerable<IParsedBeamWithCuts>>
    {
    }
}
