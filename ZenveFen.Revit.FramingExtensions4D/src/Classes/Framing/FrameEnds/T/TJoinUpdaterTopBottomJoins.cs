using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public static partial class TJoinUpdater
    {
        /// <summary>
        /// Joins the segment to the bottom and top plates that its ends (or the points given to
        /// search from) meet, and moves its start and end along it onto those plates.
        /// </summary>
        internal static void FindTopBottomJoins(TotalFrame frame, VerticalFrameSegment segment, ref XYZ start, ref XYZ end,
            XYZ startForFindJoin, XYZ endForFindJoin)
        {
            var helper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);
            XYZ bottomSearch = startForFindJoin ?? start;
            XYZ topSearch = endForFindJoin ?? end;
            segment.BottomUID = helper.GetConnectedBottomSegmentUid(bottomSearch, out XYZ bottomPoint);
            segment.TopUID = helper.GetConnectedTopSegmentUid(topSearch, out XYZ topPoint);

            XYZ direction = (end - start).Normalize();
            if (bottomPoint != null)
            {
                start = start + direction * (bottomPoint - bottomSearch).DotProduct(direction);
            }
            if (topPoint != null)
            {
                end = end + direction * (topPoint - topSearch).DotProduct(direction);
            }
        }
    }
}
