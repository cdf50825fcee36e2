using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing
{
    /// <summary>
    /// Works out the cuts of a parsed element from the cuts found on it before, through a chain of
    /// cut parsers, as one CNC machine reads them.
    /// </summary>
    public interface IChainedCutsParser
    {
        List<ICut> AnalyzeElementForCuts(IParsedElement element);
    }
}
