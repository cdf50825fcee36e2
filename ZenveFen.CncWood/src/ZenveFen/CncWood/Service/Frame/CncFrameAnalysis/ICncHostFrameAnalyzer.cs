/*
 * Turns a list of CncFrame into IParsedHost results through Analyze; the document container, the
 * configuration and the helpers for layer sorting, beam and panel layers, rotation, parsed hosts
 * and bounding planes are exposed as settable properties, so an implementation can be given its
 * collaborators.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;

using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface ICncHostFrameAnalyzer
    {
        DocumentContainer DocH { get; set; }

        FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
        ILayerSorter LayerSorter { get; set; }

        IBeamsLayerAnalyzer FrameBeamsAnalyzer { get; set; }

        IPanelLayerAnalyzer FramePanelsLayerAnalyzer { get; set; }

        IRotationCalculatorProvider RotationCalculatorProvider { get; set; }

        IParsedHostProvider ParsedFrameProvider { get; set; }

        List<IParsedHost> Analyze(List<CncFrame> frames);

        /// <summary>
        /// Declared after Analyze, but it is a settable collaborator like the other properties.
        /// </summary>
        IParsedFrameBoundingPlanesProvider HostBoundingPlanesProvider { get; set; }
    }
}
