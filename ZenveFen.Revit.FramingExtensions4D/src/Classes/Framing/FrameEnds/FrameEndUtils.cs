/*
 * Links each side (wall-end) segment of a frame to the top and bottom profile segments it meets,
 * and works out the offset a side's end-framing family symbol adds. GetSideFamilySymbolOffset
 * finds the end segment for one side and returns half the offset reported by that segment's
 * wall-end framing symbol. FindSideSegmentsJoinsTo first asks a helper built from the frame which
 * top segment touches each side segment's profile end point and which bottom segment touches its
 * start point. If the helper finds nothing, it falls back to the nearest segment in the left/right
 * groups, and then to the first left-group segment. Results are written straight into each
 * segment's TopUID and BottomUID.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Frame;

using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public static class FrameEndUtils
    {
        /// <summary>
        /// Returns half the symbol offset for the given side, so an offset of 0.4 gives 0.2. It
        /// returns fallbackValue when the frame has fewer than two side segments, when no segment
        /// matches the side, or when any exception is thrown.
        /// </summary>
        public static double GetSideFamilySymbolOffset(FrameSide frameSide, TotalFrame frame,
            HostObjectProfileInLayer frameHostProfile, Document doc, double fallbackValue = 0)
        {
            try
            {
                if (frame?.SideSegments != null && frame.SideSegments.Count > 1)
                {
                    EndFrameSegment endFrameSegment = frame.SideSegments.FirstOrDefault(x => x.Side == frameSide);
                    if (endFrameSegment != null)
                    {
                        // An empty wall-end configuration returns 0 rather than fallbackValue, so
                        // callers can tell "no end framing" apart from "could not compute".
                        if (endFrameSegment.IsEmptyWallEndConfig())
                        {
                            return 0;
                        }
                        // The returned symbol is discarded; the call is made only for its out
                        // offset.
                        endFrameSegment.GetWallEndFramingSymbol(endFrameSegment.JoinType, doc,
                            frameHostProfile, frame, out var symbolOffsetSide1);
                        return symbolOffsetSide1 / 2;
                    }
                }
            }
            catch
            {

            }
            return fallbackValue;
        }

        /// <summary>
        /// Builds the connection helper from the frame with argument 0 and passes the frame's four
        /// top/bottom segment groups. The segments are updated in place.
        /// </summary>
        public static void FindSideSegmentsJoinsTo(this TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            FindSideSegmentsJoinsTo(frame.SideSegments, ConnectsToTopBottomProfileHelper.GetFromFrame(frame, 0),
                frame.TopLeftProfileSegmentGroup, frame.TopRightProfileSegmentGroup,
                frame.BottomLeftProfileSegmentGroup, frame.BottomRightProfileSegmentGroup);
        }
        static void FindSideSegmentsJoinsTo(List<EndFrameSegment> sideSegments, ConnectsToTopBottomProfileHelper helper,
            LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup,
            LeftProfileSegmentGroup<BottomProfileSegment> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<BottomProfileSegment> bottomRightSegmentGroup)
        {
            foreach (var segment in sideSegments)
            {
                if (segment != null)
                {
                    // The profile curve's end point is matched against top segments and its start
                    // point against bottom segments, so side curves are expected to run from
                    // bottom to top.
                    segment.TopUID = helper.GetConnectedTopSegmentUid
                        (segment.ProfileCurve.GetEndPoint());

                    segment.BottomUID = helper.GetConnectedBottomSegmentUid
                        (segment.ProfileCurve.GetStartPoint());

                    // The nearest-segment search runs only when the helper returned null, empty or
                    // whitespace.
                    if (string.IsNullOrWhiteSpace(segment.TopUID))
                    {
                        try
                        {
                            TopProfileSegment closestTopSegment =
                                ProfileSegmentUtils.FindClosestTo(segment, topLeftSegmentGroup, topRightSegmentGroup);

                            if (closestTopSegment != null)
                            {
                                segment.TopUID =
                                    closestTopSegment.UID;
                            }
                            else
                            {
                                // If no closest segment is found, the first top-left segment is
                                // used. If that group is empty, the index throws, the catch
                                // absorbs it, and TopUID stays blank.
                                segment.TopUID = topLeftSegmentGroup.Segments[0].UID;
                            }
                        }
                        catch
                        {

                        }
                    }

                    if (string.IsNullOrWhiteSpace(segment.BottomUID))
                    {
                        try
                        {
                            BottomProfileSegment closestBottomSegment =
                                ProfileSegmentUtils.FindClosestTo(segment, bottomLeftSegmentGroup, bottomRightSegmentGroup);

                            if (closestBottomSegment != null)
                            {
                                segment.BottomUID =
                                    closestBottomSegment.UID;
                            }
                            else
                            {
                                // Same last-resort rule as for the top: the first bottom-left
                                // segment, or a blank BottomUID if that group is empty or throws.
                                segment.BottomUID = bottomLeftSegmentGroup.Segments[0].UID;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }
    }
}
