/*
 * Analyzes one panel layer of a parsed host into an IParsedLayer; the BoundaryPointsCalculator
 * property supplies the helper that measures a sheet against the frame.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface IPanelLayerAnalyzer
    {
        DocumentContainer DocH { get; set; }

        IPanelBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }

        /// <summary>
        /// The configuration is passed with each call instead of being held as a property.
        /// </summary>
        IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration FrameAnalyzerConfig);

    }
}
