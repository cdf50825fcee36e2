using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds what is to be marked on a beam.
    /// </summary>
    public interface IMarkingInfoCollector
    {
        List<MarkingInfo> CalculateBeamMarkings(IParsedBeam beam);
    }
}
