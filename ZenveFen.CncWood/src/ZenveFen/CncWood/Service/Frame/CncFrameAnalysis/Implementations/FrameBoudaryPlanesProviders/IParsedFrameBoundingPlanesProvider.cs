using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    /// <summary>
    /// The planes that bound a frame, as the export sees it.
    /// </summary>
    public interface IParsedFrameBoundingPlanesProvider : IValueProvider<CncFrame, BoundingPlanes>
    {
    }
}
