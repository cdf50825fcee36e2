/*
 * Collects a TotalFrame's stud segments, optionally pairs them with a spacing or offset value, and
 * gathers the Revit beams built for regular and middle studs. GetStudSegments is the shared
 * enumerator. GetStudSegmentsWithSpacing builds on it, and GetStudAndAdditionalStudSegments
 * appends the frame's created additional verticals after the regular studs. Apart from the lazy
 * enumerator, each method catches any exception and returns what it has gathered so far, so
 * callers get an empty or partial list rather than an error.
 */
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameGetElementsExtensions
    {

        #region GetCollectionOfVerticalFrameSegments Methods

        /// <summary>
        /// Lazy iterator: the frame is read only when the result is enumerated, and a null frame
        /// yields nothing. Null groups, null segment lists and null segments are skipped. The
        /// middle stud, when requested and present, comes last.
        /// </summary>
        public static IEnumerable<VerticalFrameSegment> GetStudSegments(this TotalFrame frame, bool includeMiddleStuds = false)
        {
            #region Regular Vertical Studs


            if (frame?.VerticalSegmentGroups != null)
            {
                foreach (var item in frame?.VerticalSegmentGroups)
                {
                    if (item?.Segments != null)
                    {
                        foreach (var studSegment in item.Segments)
                        {
                            if (studSegment != null)
                                yield return studSegment;
                        }
                    }
                }
            }

            #endregion

            #region Middle Stud
            if (includeMiddleStuds)
            {
                if (frame?.MiddleStudManager?.Segment != null)
                    yield return frame.MiddleStudManager.Segment;
            }

            #endregion


        }


        public static List<Tuple<VerticalFrameSegment, double>> GetStudSegmentsWithSpacing(this TotalFrame frame, bool includeMiddleStuds = false)
        {
            List<Tuple<VerticalFrameSegment, double>> verticalSegments = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                if (frame == null)
                    return verticalSegments;

                // Every stud gets the same value, the frame's CommonWallFrameInfo.SPLM.
                // Enumeration happens here inside the try, so a failure while walking the segments
                // is caught as well.
                GetStudSegments(frame, includeMiddleStuds)
                    .ForEachExt(x => verticalSegments.Add(new Tuple<VerticalFrameSegment, double>(x, frame.CommonWallFrameInfo.SPLM)));

            }
            catch
            {
            }

            return verticalSegments;
        }

        /// <summary>
        /// Unsorted: regular studs with their spacing come first, then one entry per created
        /// additional vertical with its lock offset.
        /// </summary>
        public static List<Tuple<VerticalFrameSegment,double>> GetStudAndAdditionalStudSegments(this TotalFrame frame, Document doc, FamilySymbol framingSymbol, bool addTJoins = true, bool addOpeningStuds = false, bool includeMiddleStuds = false)
        {
            List<Tuple<VerticalFrameSegment, double>> studSegments = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                if (frame != null)
                {
                    studSegments.AddRange(GetStudSegmentsWithSpacing(frame, includeMiddleStuds));

                    if (frame.AdditionalElementsManager?.Vertical != null)
                    {
                        foreach (var item in frame.AdditionalElementsManager.Vertical)
                        {
                            if (item?.CreatedSegment != null)
                            {
                                // A new left-side segment is built from the created segment's
                                // curve. Its ProfileCurve is then set to the created segment's own
                                // ProfileCurve object, so both refer to the same profile curve.
                                var segment = new VerticalFrameSegment(item.CreatedSegment.ProfileCurve.GetCurve(), 1, FrameSide.Left);

                                segment.ProfileCurve = item.CreatedSegment.ProfileCurve;
                                
                                // For an additional vertical, the paired value is its
                                // lock-to-element offset, not a stud spacing.
                                studSegments.Add(new Tuple<VerticalFrameSegment, double>(segment, item.Settings.LockToElementSettings.Offset));
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return studSegments;
        }

        #endregion
        #region Add Framing To Doc 

        public static List<FamilyInstance> GetStudBeams(this TotalFrame frame, Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();

            try
            {
                if (frame?.VerticalSegmentGroups != null)
                {
                    foreach (var item in frame.VerticalSegmentGroups)
                    {
                        // Each group's Segments list is not null-checked here, unlike in
                        // GetStudSegments. A null list throws, the exception is caught, and
                        // collection ends with the beams gathered so far.
                        item.Segments.ForEach(x => allBeams.AddRange(x.GetAllBeams(doc)));
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }

        /// <summary>
        /// Returns a new empty list when there is no middle stud segment or when GetAllBeams
        /// throws.
        /// </summary>
        public static List<FamilyInstance> GetMiddleStudBeams(this TotalFrame frame, Document doc)
        {
            try
            {
                if (frame?.MiddleStudManager?.Segment != null)
                {
                    return frame.MiddleStudManager.Segment.GetAllBeams(doc);
                }
            }
            catch
            {
            }

            return new List<FamilyInstance>();
        }


        #endregion
    }
}
