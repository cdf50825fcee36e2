/*
 * Gives the two vectors of a frame's base plane at a point. When the parent host's location curve
 * is an arc, the arc's tangent and normal at that point are used. For any other curve, or for no
 * curve, the caller's length direction and normal are returned unchanged.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ArcModel
{
    public class FrameVectorsAtPoint
    {
        internal static FrameBasePlaneVectors GetVectorsAtPointWhenConnectedToOtherFrame
            (FramingHost frameHost, XYZ point, XYZ directionInFrameLengthAnySide, XYZ frameNormalDirection)
        {
            var arc = frameHost.ParentHost.GetLocationCurveCurve() as Arc;
            if (arc != null)
            {
                var tangetVector = arc.GetArcTangetVectorAtPoint(point);
                var normalVector = arc.GetArcNormalAtPoint(point);
                var vectors = new FrameBasePlaneVectors(tangetVector, normalVector);

                return vectors;
            }
            // For a straight host, the tangent and normal are the same everywhere, so the caller's
            // vectors already hold.
            return new FrameBasePlaneVectors(directionInFrameLengthAnySide, frameNormalDirection);
        }
    }
}
