using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public static class CustomJoinsConfigurationFinder
    {
        /// <summary>
        /// Trazi custom join po UID-u elementa (beam-a)
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="segmentUid"></param>
        /// <returns></returns>
        public static CustomConnectionBase GetCustomConnectionBySegmentUid(this TotalFrame frame, string segmentUid)
        {
            CustomConnectionBase custom = null;

            // The connection is whatever the search writes to its out parameter; the returned
            // segment and stud type are not used.
            var vSeg = frame.FindVerticalSegmentByBeamUid(segmentUid, out StudType st, out custom);

            return custom;
        }

        /// <summary>
        /// Trazi custom join po UID-u elementa (beam-a)
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static CustomConnectionBase GetCustomConnectionBySegment(this TotalFrame frame, ProfileSegment segment)
        {
            // Unlike the UID overload, this searches any segment kind and takes the connection
            // from the frame defaults by stud type, not from the search.
            var vSeg = frame.FindAnySegmentByBeamUid(segment.UID, out StudType st);

            if (vSeg != null)
            {
                return GetCustomConnectionByStudType(frame, st);
            }

            return null;
        }

        /// <summary>
        /// Trazi custom join po tipu 
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="studType"></param>
        /// <returns></returns>
        private static CustomConnectionBase GetCustomConnectionByStudType(TotalFrame frame, StudType studType)
        {
            // Only vertical studs map to a custom connection, the default vertical stud block;
            // every other stud type gives null.
            switch (studType)
            {
                case StudType.VerticalStud:
                    return frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
            }

            return null;
        }
    }
}
