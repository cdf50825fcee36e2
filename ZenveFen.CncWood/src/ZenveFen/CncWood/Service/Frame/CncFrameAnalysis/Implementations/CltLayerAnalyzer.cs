/*
 * Builds the parsed form of one CLT frame layer. The layer's index and virtual flag are copied
 * into a new ParsedLayerCLT, and the layer itself becomes the only entry of its Layers list. Beams
 * and sheets come from the two injected providers, which each get their own args object built from
 * the same frame and layer. The constructor only stores its dependencies.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations
{
  public class CltLayerAnalyzer : ICltLayerAnalyzer
  {
    private DocumentContainer _docH;
    private FrameAnalyzerConfiguration _frameAnalyzerConfig;
    private ILayerParsedBeamsWithCutsProvider _parsedBeamsWithCutsProvider;
    private ILayerParsedSheatsWithCutsProvider _parsedSheatsWithCutsProvider;
    public CltLayerAnalyzer(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, ILayerParsedBeamsWithCutsProvider parsedBeamsWithCutsProvider, ILayerParsedSheatsWithCutsProvider parsedSheatsWithCutsProvider)
    {
      _docH = docH;
      _frameAnalyzerConfig = frameAnalyzerConfig;
      _parsedBeamsWithCutsProvider = parsedBeamsWithCutsProvider;
      _parsedSheatsWithCutsProvider = parsedSheatsWithCutsProvider;
    }

    /// <summary>
    /// An exception of either provider is passed on, so a layer whose parts fail is not left out
    /// of the frame.
    /// </summary>
    public IParsedLayer Provide(BeamsLayerAnalyzerArgs item)
    {
      // The catch rethrows with a bare throw, which keeps the original stack trace, so callers see
      // the same exception as they would with no try block.
      try
      {
        IParsedHost parsedFrame = item.ParsedFrame;
        FrameLayerM layer = item.Layer;
        // Initializers run in order, so beams are requested before sheets. A null from either
        // provider leaves that list null because of the ?. before ToList, while an empty result
        // gives an empty list.
        ParsedLayerCLT parsedLayer = new ParsedLayerCLT()
        {
          Layers = new List<FrameLayerM>() { item.Layer },
          LayerIndex = item.Layer.LayerIndex,
          IsVirtual = item.Layer.IsVirtual,
          ParsedBeams = _parsedBeamsWithCutsProvider.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer))?.ToList(),
          Sheets = _parsedSheatsWithCutsProvider.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer))?.ToList()
        };
        return parsedLayer;
      }
      catch (Exception)
      {
        throw;
      }
    }
  }
}
