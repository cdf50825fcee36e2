/*
 * Builds the parsed form of one beam layer: Provide wraps the layer in a new ParsedLayerFrame that
 * carries its index and virtual flag, then fills that frame's beam list from the injected
 * beams-with-cuts provider.
 */
using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class BeamsLayerAnalyzer : IBeamsLayerAnalyzer
	{
		private DocumentContainer _docH { get; set; }
		private ILayerParsedBeamsWithCutsProvider _parsedBeamsWithCutsProvider { get; set; }

		public BeamsLayerAnalyzer(DocumentContainer docH, ILayerParsedBeamsWithCutsProvider parsedBeamsWithCutsProvider)
		{
			_docH = docH;
			_parsedBeamsWithCutsProvider = parsedBeamsWithCutsProvider;
		}

		public IParsedLayer Provide(BeamsLayerAnalyzerArgs item)
		{
			var parsedLayer = new ParsedLayerFrame() {Layers = new List<FrameLayerM> {item.Layer}, LayerIndex = item.Layer.LayerIndex, IsVirtual = item.Layer.IsVirtual};
			
			// A fresh args object is built from the same host and layer and passed on, and the
			// provider's beams are appended in the order it returns them.
			parsedLayer.ParsedBeams.AddRange(_parsedBeamsWithCutsProvider.Provide(new BeamsLayerAnalyzerArgs(item.ParsedFrame,item.Layer)));

			return parsedLayer;
		}
	}
}
