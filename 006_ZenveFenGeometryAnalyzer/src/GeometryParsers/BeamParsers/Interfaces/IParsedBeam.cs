using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// A beam whose geometry has been parsed: the element, its bounding planes and its faces.
    /// </summary>
    public interface IParsedBeam : IParsedElement
    {
        List<FaceInfo> Faces { get; }

        /// <summary>
        /// The cuts found on the beam before they are worked out, each with its faces.
        /// </summary>
        List<CutInfo> InitialCutouts { get; set; }
    }
}
