using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Where a support stud goes: the line between the member it stands on and the member it
    /// carries, and the frame segment made along that line.
    /// </summary>
    public static class VerticalSupportStudInsertLineCalculator
    {
        /// <summary>How far a point on the frame's outline is lifted into the frame before it is checked.</summary>
        private const double InsideTolerance = 0.001;

        /// <summary>
        /// The support stud's line, bottom to top between its start and end members (worked out by
        /// VerticalSupportUtility), and through vfs the segment for it. When a frame polygon is
        /// given and the line's foot is not within the frame's ends, there is no line (null).
        /// </summary>
        public static Line GetVerticalSupportStudInsertLine(AdditionalVerticalAdditionalStudCreateData createData,
            WallFramingManager frameManager, out VerticalFrameSegment vfs, FramePolygon framePolygon)
        {
            vfs = null;
            if (createData == null || frameManager == null)
            {
                return null;
            }
            Line line = null;
            try
            {
                line = new VerticalSupportUtility(createData, frameManager).GetVerticalSupportStudInsertLine();
            }
            catch
            {
                // ignored: no line
            }
            if (line == null)
            {
                return null;
            }
            if (framePolygon != null)
            {
                var foot = ModifyStartPointForCheckingWithFramePolygon(frameManager, line.GetEndPoint(0));
                if (!framePolygon.IsPointInFrame(foot, true, frameManager.DatumPlane, true))
                {
                    return null;
                }
            }
            vfs = frameManager.GetAdditionalVerticalSupportStudFrameSegment(createData, line);
            return line;
        }

        /// <summary>
        /// The point taken onto the frame's datum plane and lifted a hair (0.001 ft) bottom to top,
        /// so that a point lying on the bottom plate counts as inside the frame polygon. Null stays
        /// null.
        /// </summary>
        public static XYZ ModifyStartPointForCheckingWithFramePolygon(WallFramingManager frameManager, XYZ startPoint)
        {
            if (startPoint == null || frameManager?.DatumPlane == null)
            {
                return startPoint;
            }
            var point = frameManager.DatumPlane.PointProjectionOnPlane(startPoint);
            var up = frameManager.DatumPlane.BottomToTop;
            return up == null ? point : point + up.Normalize() * InsideTolerance;
        }
    }
}
