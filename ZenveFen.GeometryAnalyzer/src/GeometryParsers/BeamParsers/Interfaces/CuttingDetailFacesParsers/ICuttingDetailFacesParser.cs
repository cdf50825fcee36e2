using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers
{
    /// <summary>
    /// The faces of a beam that a detail cuts, placed by the transform.
    /// </summary>
    public interface ICuttingDetailFacesParser
    {
        List<FaceInfo> AnalyzeDetailForFaces(IParsedBeam beam, Element detail, Transform transform);
    }
}
