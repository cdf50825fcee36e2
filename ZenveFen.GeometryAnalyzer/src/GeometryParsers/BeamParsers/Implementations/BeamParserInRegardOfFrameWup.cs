using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The beam parser for the WUP machines: the saw sides turned to the frame (its FrameVectors)
    /// as BeamPositionVectorsByFrameRightAdjuster turns them.
    /// </summary>
    public class BeamParserInRegardOfFrameWup : BeamParser
    {
        public BeamParserInRegardOfFrameWup() : base(new BeamPositionVectorsByFrameRightAdjuster())
        {
        }
    }
}
