using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// Parses an element in its own axes: its Right comes out along X, its Top along Y and its
    /// Front along Z.
    /// </summary>
    public class PositionVectorsAppliedTransformCalculatorXYZ : IPositionVectorsAppliedTransformCalculator
    {
        public Transform Calculate(PositionVectors pv) => TransformUtils.GetTransformToXYZPlane(pv.Right, pv.Top, pv.Front);
    }
}
