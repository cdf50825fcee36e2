using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>The transform that an element is parsed in, worked out from its position vectors.</summary>
    public interface IPositionVectorsAppliedTransformCalculator
    {
        Transform Calculate(PositionVectors pv);
    }
}
