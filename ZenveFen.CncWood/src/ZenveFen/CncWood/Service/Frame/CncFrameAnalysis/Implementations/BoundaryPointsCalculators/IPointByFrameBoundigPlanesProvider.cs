using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
    /// <summary>
    /// A point's coordinates measured from a frame's bounding planes.
    /// </summary>
    public interface IPointByFrameBoundigPlanesProvider : IValueProvider<PointByFrameBoundigPlanesProviderArgs, XYZ>
    {
    }
}
