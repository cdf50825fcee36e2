using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>The segments that the openings of a join share (their sills or their headers).</summary>
    public class SharedSegmentDatabase
    {
        public List<SharedOpeningSegmentWithInBetweens> SharedSegments { get; set; } = new List<SharedOpeningSegmentWithInBetweens>();

        /// <summary>A segment that openings of the join share, with the uids of those openings.</summary>
        public class SharedOpeningSegment
        {
            public List<string> SharedBetween { get; set; } = new List<string>();

            public FrameOpeningSegment Segment { get; set; }
        }
    }
}
