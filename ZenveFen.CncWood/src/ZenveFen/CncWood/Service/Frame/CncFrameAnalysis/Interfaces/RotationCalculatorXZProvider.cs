/*
 * Supplies the XZ rotation for every parsed host, whatever its element type or category.
 */
using System;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using static ZenveFen.CncWood.Service.Frame.CncFrameUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    /// <summary>
    /// Every host rotates to XZ whatever its type.
    /// </summary>
    public class RotationCalculatorXZProvider : IRotationCalculatorProvider
    {
        public Func<BoundingPlanes, Transform> Provide(IParsedHost item)
        {
            // The caller applies this function to the host's bounding planes to get its rotation
            // transform.
            return TranformToXZ;
        }
    }
}
