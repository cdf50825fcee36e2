using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Parses a beam's geometry, placed by the transform, and the cuts made in it; null when the
    /// element is no beam.
    /// </summary>
    public interface IBeamParserForCuts
    {
        IParsedBeamWithCuts Parse(Element e, Transform transform);
    }
}
