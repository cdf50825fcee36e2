/*
 * Immutable pair of a parsed host and one of its layers, passed to the layer analyzers; both
 * values are fixed at construction.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public class BeamsLayerAnalyzerArgs
    {
        public IParsedHost ParsedFrame { get; private set; }
        public FrameLayerM Layer { get; private set; }

        public  BeamsLayerAnalyzerArgs(IParsedHost parsedFrame, FrameLayerM layer)
        {
            ParsedFrame = parsedFrame;
            Layer = layer;
        }
    }
}
