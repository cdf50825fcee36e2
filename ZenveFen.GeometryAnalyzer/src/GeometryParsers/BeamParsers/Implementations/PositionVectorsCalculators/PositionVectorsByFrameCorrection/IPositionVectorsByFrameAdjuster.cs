using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection
{
    /// <summary>
    /// Turns a member's position vectors to the frame it stands in.
    /// </summary>
    public interface IPositionVectorsByFrameAdjuster : IValueProvider<PositionVectorsByFrameAdjusterArgs, PositionVectors>
    {
    }
}
