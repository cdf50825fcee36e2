/*
 * Pairs a parsed beam with the cuts found on it and, optionally, the parsed details it hosts.
 */
using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class ParsedBeamWithCuts : IParsedBeamWithCuts
    {
        /// <summary>
        /// Leaves all three properties null; the other constructor sets the beam and cuts but
        /// leaves HostedDetails null too.
        /// </summary>
        public ParsedBeamWithCuts()
        {
        }

        public ParsedBeamWithCuts(IParsedBeam parsedBeam, List<ICut> cuts)
        {
            ParsedBeam = parsedBeam;
            Cuts = cuts;
        }

        public IParsedBeam ParsedBeam { get; set; }

        public List<ICut> Cuts { get; set; }

        public List<IParsedBeamWithCuts> HostedDetails { get; set; }
    }
}
