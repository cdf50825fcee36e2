using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds, among the beams, those that meet the beam, and where.
    /// </summary>
    public interface IConnectedParsedBeamsCollector
    {
        List<ConnectedBeamInfo> CollectConnectedBeams(IParsedBeam beam, List<IParsedBeam> beams);
    }
}
