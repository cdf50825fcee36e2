/*
 * Implements the cut precollector by returning a settable list, ignoring the parsed element and
 * faces it is given.
 */
using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsPrecollectorEmpty : ICutsPrecollector
{
    public List<CutInfo> Cuts { get; set; } = [];

    public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur)
    {
        // Hands back the Cuts list itself, so callers that modify the result also change Cuts.
        return Cuts;
    }
}
