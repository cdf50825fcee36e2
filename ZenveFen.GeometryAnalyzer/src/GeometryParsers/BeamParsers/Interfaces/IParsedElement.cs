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

        /// <summary>The outward directions of the element's sides (its saw sides among them).</summary>
        PositionVectors PV { get; set; }

        /// <summary>
        /// Its bounding planes as its own position vectors name them, before any adjustment to a
        /// frame; null when they were not worked out.
        /// </summary>
        BoundingPlanes BpByElementPv { get; set; }
    }
}
