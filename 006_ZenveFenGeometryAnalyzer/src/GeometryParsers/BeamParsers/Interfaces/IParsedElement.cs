using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// An element whose geometry has been parsed: the element, its document and its bounding
    /// planes.
    /// </summary>
    public interface IParsedElement
    {
        Element E { get; set; }

        Document Doc { get; }

        BoundingPlanes BP { get; set; }
    }
}
