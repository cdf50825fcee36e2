using System;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    /// <summary>
    /// The calculation that turns a parsed host, by its bounding planes, into the machine's axes.
    /// </summary>
    public interface IRotationCalculatorProvider
    {
        Func<BoundingPlanes, Transform> Provide(IParsedHost item);
    }
}
