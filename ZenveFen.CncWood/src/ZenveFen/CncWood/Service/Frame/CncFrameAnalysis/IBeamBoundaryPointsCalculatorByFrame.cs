/*
 * Computes the boundary points of a parsed beam relative to a parsed host frame and returns them
 * as BoundaryPointsByFrame.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface IBeamBoundaryPointsCalculatorByFrame
    {
        BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedBeam beam);
    }
}
