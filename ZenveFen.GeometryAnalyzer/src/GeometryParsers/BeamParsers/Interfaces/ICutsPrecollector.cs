using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Collects the cuts that may lie on a parsed element, from the faces given for it.
    /// </summary>
    public interface ICutsPrecollector
    {
        List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
    }
}
