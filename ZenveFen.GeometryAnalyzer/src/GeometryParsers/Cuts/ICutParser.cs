/*
 * Declares the single call that turns a parsed element and its cut information into a list of
 * cuts.
 */
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;

using System.Collections.Generic;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts
{
    public interface ICutParser
    {
        List<ICut> Calculate(IParsedElement element, CutInfo cutInfo);
    }
}
