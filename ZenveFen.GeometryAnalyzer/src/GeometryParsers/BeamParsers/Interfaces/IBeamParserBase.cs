using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Parses a beam's geometry, placed by the transform; null when the element is no beam.
    /// </summary>
    public interface IBeamParserBase
    {
        IParsedBeam Parse(Element e, Transform transform);
    }
}
