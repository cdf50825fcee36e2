using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    /// Parses a layer of CLT panels (parts) of a frame, with the members it holds.
    /// </summary>
    public interface ICltLayerAnalyzer : IValueProvider<BeamsLayerAnalyzerArgs, IParsedLayer>
    {
    }
}
