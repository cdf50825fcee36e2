using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection
{
    /// <summary>
    /// The saw sides of BeamPositionVectorsByFrameRightAdjuster with the beam turned half round
    /// its axis: the fence side and the one opposite change places, and so do the top and table
    /// sides.
    /// </summary>
    public class BeamPositionVectorsByFrameRightAdjusterRotated180 : BeamPositionVectorsByFrameRightAdjuster
    {
        protected override PositionVectors Turn(PositionVectors pv)
        {
            PositionVectors turned = pv.Clone();
            turned.FenceSide = pv.FenceSideOp;
            turned.FenceSideOp = pv.FenceSide;
            turned.TopSide = pv.TableSide;
            turned.TableSide = pv.TopSide;
            return turned;
        }
    }
}
