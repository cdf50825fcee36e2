/*
 * Finds the stud pieces of a frame that a given line crosses. GetIntersectingStudSegments takes
 * the frame's vertical stud segments and uses GetStudSegmentsAndLines to expand each one into its
 * framing beams, bound to custom join items. Each bound beam becomes an ElementToSplitInfo that
 * carries its location line, and the line test on the frame plane keeps only the pieces that meet
 * the input line.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements
{
    public static class StudUtils
    {
        public static List<ElementToSplitInfo> GetIntersectingStudSegments(Line line, TotalFrame frame, FramingHost frameHost, Plane framePlane)
        {
            List<ElementToSplitInfo> l = new List<ElementToSplitInfo>();
            // When the frame or the host is null, the result is an empty list and never null.
            if(frame != null && frameHost != null)
            {
                IEnumerable<VerticalFrameSegment> studSegments = frame.GetStudSegments(false);
                List<ElementToSplitInfo> elementToSplitInfos = GetStudSegmentsAndLines(frame, studSegments, frameHost.Document);
                // Intersection is tested on framePlane, so lines that cross only in projection
                // onto the plane still count.
                l = elementToSplitInfos.Where(x => IntersectionUtils.IsCurvesIntersectingInAnyWayOnPlane(x.SegmentLine, line, framePlane)).ToList();
            }
            return l;
        }

        private static List<ElementToSplitInfo> GetStudSegmentsAndLines(TotalFrame frame, IEnumerable<VerticalFrameSegment> studSegments, Document doc)
        {
            List<ElementToSplitInfo> studSegmentPieces = new List<ElementToSplitInfo>();

            foreach (VerticalFrameSegment z in studSegments)
            {
                // The beams come from the segment's profile curve and are bound using the block of
                // the frame's default vertical stud info. Each result pairs a beam with join data
                // whose inner Item2 is stored below.
                var beamsInLimits = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(z?.ProfileCurve?.GetAllFramingBeams(), frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block, doc);
                foreach (var b in beamsInLimits)
                {
                    FamilyInstance f = b.Item1;
                    // Bindings without a beam are skipped, so one segment can yield zero or
                    // several pieces.
                    if (f != null)
                    {
                        studSegmentPieces.Add(new ElementToSplitInfo(LocationUtils.GetLocationCurveLineAsCopy(f), z.UID, f, StudType.VerticalStud, b.Item2.Item2));
                    }
                }
            }
            return studSegmentPieces;
        }
    }
}
