using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    /// Parses a layer of framing members of a frame.
    /// </summary>
    public interface IBeamsLayerAnalyzer : IValueProvider<BeamsLayerAnalyzerArgs, IParsedLayer>
    {
    }
}
