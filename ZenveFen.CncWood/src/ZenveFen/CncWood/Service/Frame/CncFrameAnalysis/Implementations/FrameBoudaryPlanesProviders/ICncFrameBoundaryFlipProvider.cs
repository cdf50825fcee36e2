using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    /// <summary>
    /// The bounding planes of a frame turned the way a machine wants the frame laid.
    /// </summary>
    public interface ICncFrameBoundaryFlipProvider : IValueProvider<CncFrame, BoundingPlanes>
    {
    }
}
