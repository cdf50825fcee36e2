/*
 * Combines one parsed beam with its list of cuts into an IParsedBeamWithCuts.
 */
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.DataService
{
    public interface IParsedBeamCutsFactory
    {
        IParsedBeamWithCuts Create(IParsedBeam beamM, List<ICut> cuts);
    }
}
