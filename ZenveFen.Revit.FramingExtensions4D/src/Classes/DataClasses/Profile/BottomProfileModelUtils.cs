/*
 * Brings a frame's bottom plate profile in line with a needed profile and trims its outer segments
 * to the frame's inner ends. RecreateAllBottom tells whether the segment counts differ so much
 * that the bottom must be rebuilt. Otherwise UpdateBottomProfileFromNeeded copies data segment by
 * segment, pairing them by position. UpdateTopBottomInnerOffset picks the two end points, from the
 * frame itself or from the wall's core connection, and TrimEnd shortens or lengthens the segment
 * nearest each end to a plane there.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>The bottom profile's twin of TopProfileModelUtils.</summary>
    public static class BottomProfileModelUtils
    {
        /// <summary>The bottom must be built anew when a group of the needed profile has another number of segments than the current one.</summary>
        public static bool RecreateAllBottom(BottomProfileModel current, BottomProfileModel needed)
        {
            // Either group can force a rebuild: if the current left group has 3 segments and the
            // needed one has 4, the result is true whatever the right groups hold.
            return CountDiffers(current?.LeftSegmentGroup?.Segments, needed?.LeftSegmentGroup?.Segments) ||
                   CountDiffers(current?.RightSegmentGroup?.Segments, needed?.RightSegmentGroup?.Segments);
        }

        private static bool CountDiffers(List<BottomProfileSegment> current, List<BottomProfileSegment> needed)
        {
            // A missing list on either side counts as no difference, so a null group never forces
            // a rebuild.
            return current != null && needed != null && current.Count != needed.Count;
        }

        /// <summary>Each current segment takes the data of the needed segment in its place, while the groups keep their counts.</summary>
        public static void UpdateBottomProfileFromNeeded(BottomProfileModel current, BottomProfileModel needed,
            bool canChangeProfileNodes, bool recreateAllBottom)
        {
            // When the bottom is to be rebuilt, the current segments are left untouched.
            if (recreateAllBottom)
            {
                return;
            }
            UpdateGroup(current?.LeftSegmentGroup?.Segments, needed?.LeftSegmentGroup?.Segments, canChangeProfileNodes);
            UpdateGroup(current?.RightSegmentGroup?.Segments, needed?.RightSegmentGroup?.Segments, canChangeProfileNodes);
        }

        private static void UpdateGroup(List<BottomProfileSegment> current, List<BottomProfileSegment> needed, bool canChangeProfileNodes)
        {
            // Copying pairs segments by index, so it only runs when both lists exist and are the
            // same length; otherwise that group keeps its data.
            if (current == null || needed == null || current.Count != needed.Count)
            {
                return;
            }
            for (int i = 0; i < current.Count; i++)
            {
                // Segment i takes the info of needed segment i; canChangeProfileNodes is passed on
                // to UpdateInfo.
                current[i].UpdateInfo(needed[i], canChangeProfileNodes);
            }
        }

        /// <summary>
        /// Trims the first and last bottom segments to the frame's inner ends: the frame's own
        /// start and end for floors and roofs, the core start and end of the wall's joins for walls
        /// (with their V join data and analytical lengthening). Segments cut by a corner opening keep
        /// their ends.
        /// </summary>
        public static void UpdateTopBottomInnerOffset(BottomProfileModel neededModel, WallFramingManager frameManager, XYZ startToEndDirection)
        {
            // TrimEnd searches both groups, so both segment lists must be present before any
            // trimming.
            if (neededModel?.LeftSegmentGroup?.Segments == null || neededModel.RightSegmentGroup?.Segments == null)
            {
                return;
            }
            XYZ start;
            XYZ end;
            // The connection is read first, so the wall case can test it; for floors and roofs it
            // is discarded below.
            var connection = frameManager.WallConnectionInfoValidForLenthenAnalytical;
            // Outside walls the end points come from the frame itself, along its left-to-right
            // direction. The connection is cleared so that TrimEnd copies no V join data or
            // lengthening.
            if (!GLOBAL_STATE.IsWall())
            {
                frameManager.GetFrameStartEndPointSimple(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, out start, out end);
                connection = null;
            }
            else if (connection != null)
            {
                start = connection.CoreStart;
                end = connection.CoreEnd;
            }
            else
            {
                // A wall without a valid connection gives no end points, so nothing is trimmed.
                return;
            }
            // The start end is trimmed before the end end, each against a plane through its point
            // built with startToEndDirection.
            TrimEnd(neededModel, PlaneUtils.NewPlane(startToEndDirection, start), true, connection);
            TrimEnd(neededModel, PlaneUtils.NewPlane(startToEndDirection, end), false, connection);
        }

        private static void TrimEnd(BottomProfileModel model, Plane plane, bool atStart, CoreConnectionInfo connection)
        {
            // Any exception while trimming one end is swallowed; that end stays as it was, and the
            // other end is still trimmed by its own call.
            try
            {
                // The segment nearest the plane, from either group, is the one trimmed; if it is
                // not a bottom segment, nothing is done.
                if (!(ProfileSegmentUtils.GetSegmentClosestToPlane(plane, model.LeftSegmentGroup.Segments, model.RightSegmentGroup.Segments) is BottomProfileSegment segment))
                {
                    return;
                }
                if (connection != null)
                {
                    // The start uses the core start's join info and the end uses the core end's,
                    // so each end of the segment gets the data of its own join.
                    var info = atStart ? connection.CoreStartInfo : connection.CoreEndInfo;
                    // V join data is copied only when the wall's join at that end is a V join; the
                    // analytical lengthening below is copied for any join type.
                    if (WallJoinTypeUtils.IsVJoin(info._wall0JoinType))
                    {
                        if (atStart)
                        {
                            segment.VJoinData.SetStart(info.VJoinData);
                        }
                        else
                        {
                            segment.VJoinData.SetEnd(info.VJoinData);
                        }
                    }
                    if (atStart)
                    {
                        segment.LengthenAnalyticalLines0 = info.LengthenAnalyticalLines;
                    }
                    else
                    {
                        segment.LengthenAnalyticalLines1 = info.LengthenAnalyticalLines;
                    }
                }
                // A segment that a corner opening cuts at this end keeps its length, so the
                // opening's cut is not undone.
                bool cut = atStart
                    ? CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment)
                    : CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment);
                if (!cut)
                {
                    // Moves the segment's end onto the plane, shortening or lengthening it as
                    // needed; both flags are passed as false.
                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, segment, false, false);
                }
            }
            catch
            {
            }
        }
    }
}
