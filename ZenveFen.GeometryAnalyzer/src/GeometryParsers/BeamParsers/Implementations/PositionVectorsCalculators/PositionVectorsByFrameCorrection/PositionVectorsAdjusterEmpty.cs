using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection
{
    /// <summary>
    /// Leaves the position vectors as the member gives them.
    /// </summary>
    public class PositionVectorsAdjusterEmpty : IPositionVectorsByFrameAdjuster
    {
        public PositionVectors Provide(PositionVectorsByFrameAdjusterArgs args) => args?.PV;
    }
}
