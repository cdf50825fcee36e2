/*
 * Skips panel analysis: Analyze returns a ParsedLayerVoid that only wraps the given layer and
 * ignores the host and configuration, so the layer still appears among the frame's parsed layers.
 */
using System.Collections.Generic;
using ZenveFen.ElementExtentions;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class PanelLayerAnalyzerVoid : IPanelLayerAnalyzer
	{
		public DocumentContainer DocH { get; set; }
		public IPanelBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }

		public IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration FrameAnalyzerConfig)
		{
			return new ParsedLayerVoid() {Layers = new List<FrameLayerM>() {layer}};
		}
	}
}
