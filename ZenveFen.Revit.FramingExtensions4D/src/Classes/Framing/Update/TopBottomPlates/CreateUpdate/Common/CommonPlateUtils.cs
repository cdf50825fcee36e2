using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>What the top and bottom plate updaters share about the plates' ends.</summary>
    public static class CommonPlateUtils
    {
        /// <summary>
        /// Brings the end of the segment that lies at the frame's end (the plane there, square to
        /// the frame) to the frame's side offset from it, measured along inwardDirection. With
        /// andAlsoOnFrameExternalEdge (a segment that runs from end to end) the other end is
        /// moved by the other side's offset as well. The segment's curve is replaced.
        /// </summary>
        public static void ApplyFrameEndsOffset(ProfileSegment segment, Curve curve, FrameSide side, Plane frameEndPlane,
            bool andAlsoOnFrameExternalEdge, XYZ inwardDirection, XYZ leftToRight, TotalFrame frame)
        {
            if (segment?.ProfileCurve == null || curve == null || frameEndPlane == null || inwardDirection == null)
            {
                return;
            }
            XYZ inward = inwardDirection.Normalize();
            double offset = frame?.GetSideOffset(side) ?? 0;
            Plane endPlane = PlaneUtils.NewPlane(leftToRight, frameEndPlane.Origin + inward * offset);
            ProfileSegmentUtils.ShothenLenghenSegmentToPlaneBase(endPlane, segment, false, true);
            if (!andAlsoOnFrameExternalEdge)
            {
                return;
            }
            FrameSide otherSide = side == FrameSide.Left ? FrameSide.Right : FrameSide.Left;
            double otherOffset = frame?.GetSideOffset(otherSide) ?? 0;
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            // The far end is the one further from the frame end plane along the inward direction.
            XYZ far = (end - frameEndPlane.Origin).DotProduct(inward) > (start - frameEndPlane.Origin).DotProduct(inward) ? end : start;
            Plane otherPlane = PlaneUtils.NewPlane(leftToRight, far - inward * otherOffset);
            ProfileSegmentUtils.ShothenLenghenSegmentToPlaneBase(otherPlane, segment, false, true);
        }
    }
}
