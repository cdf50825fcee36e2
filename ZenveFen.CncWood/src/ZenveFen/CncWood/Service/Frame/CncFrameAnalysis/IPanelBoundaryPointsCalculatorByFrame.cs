/*
 * Panel counterpart of the beam calculator: the boundary points of a parsed sheet, measured in a
 * parsed host frame.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface IPanelBoundaryPointsCalculatorByFrame
    {
        BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedSheat sheat);
    }
}
