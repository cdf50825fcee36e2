using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    public interface IPositionVectorsCalculator
    {
        /// <summary>The directions of the element's sides, moved by the transform; null when they can't be had.</summary>
        PositionVectors Calculate(Element element, Transform transform);
    }
}
