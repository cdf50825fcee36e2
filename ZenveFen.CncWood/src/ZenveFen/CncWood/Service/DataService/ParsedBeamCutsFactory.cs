/*
 * Pairs a parsed beam with its list of cuts by building a ParsedBeamWithCuts from the two
 * arguments, behind the IParsedBeamCutsFactory interface.
 */
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.DataService
{
    public class ParsedBeamCutsFactory : IParsedBeamCutsFactory
    {
        public IParsedBeamWithCuts Create(IParsedBeam beamM, List<ICut> cuts)
        {
            // Neither argument is checked for null here; both are passed straight to the new
            // object's properties.
            return new ParsedBeamWithCuts { ParsedBeam = beamM, Cuts = cuts };
        }
    }
}
