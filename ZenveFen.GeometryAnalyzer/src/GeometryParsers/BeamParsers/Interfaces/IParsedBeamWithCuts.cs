using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// A parsed beam with the cuts worked out on it.
    /// </summary>
    public interface IParsedBeamWithCuts
    {
        IParsedBeam ParsedBeam { get; }

        List<ICut> Cuts { get; set; }

        /// <summary>The structural details (connectors) hosted by the beam, once they are found.</summary>
        List<IParsedBeamWithCuts> HostedDetails { get; set; }
    }
}
