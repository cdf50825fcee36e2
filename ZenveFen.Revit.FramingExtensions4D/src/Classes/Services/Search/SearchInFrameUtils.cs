using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Finds members of a frame by their segment and by the number of their beam in the segment:
    /// a segment's beams are numbered from 0 in the order the segment holds them, as
    /// TotalFrameUtils.AddSeparateSegments numbers the beam lines (TMP_TAG2 the number, TMP_TAG3 the
    /// segment's uid).
    /// </summary>
    public static class SearchInFrameUtils
    {
        /// <summary>
        /// The vertical segment with the uid (with the opening members and vertical noggings if
        /// asked); given a beam number, the line of that beam alone, taken from the beam lines
        /// given or else made from the segment. Null when no segment has the uid.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentBySegmentUid(this TotalFrame frame, Document doc, string segmentUid,
            bool includeOpenings, bool includeNoggings = false, string beamIndexInSegment = null, List<VerticalFrameSegment> allVerticalRealBeamLines = null)
        {
            bool byBeam = !string.IsNullOrWhiteSpace(beamIndexInSegment);
            VerticalFrameSegment line = allVerticalRealBeamLines?.FirstOrDefault(x => x != null && x.TMP_TAG3 == segmentUid
                && (!byBeam || x.TMP_TAG2 == beamIndexInSegment));
            if (line != null)
            {
                return line;
            }

            VerticalFrameSegment segment = frame?.FindVerticalSegmentBySegmentUid(doc, segmentUid, includeOpenings, includeNoggings);
            if (segment == null || !byBeam)
            {
                return segment;
            }

            var lines = new List<VerticalFrameSegment>();
            TotalFrameUtils.AddSeparateSegments(segment, ref lines, doc, XYZ.BasisX, string.Empty, true, true);
            return lines.FirstOrDefault(x => x.TMP_TAG2 == beamIndexInSegment) ?? segment;
        }

        /// <summary>
        /// The number of the beam in the segment of the frame that holds it, as text; empty when no
        /// segment holds it.
        /// </summary>
        public static string GetBeamNumberInSegment(TotalFrame frame, string beamUid, Document doc)
        {
            VerticalFrameSegment segment = frame?.FindAnySegmentByBeamUid(beamUid);
            if (segment == null)
            {
                return string.Empty;
            }

            List<FamilyInstance> beams = segment.GetAllBeams(doc).Where(x => x != null).ToList();
            int index = beams.FindIndex(x => x.UniqueId == beamUid);
            return index < 0 ? string.Empty : index.ToString();
        }

        /// <summary>
        /// Whether the element is one of the frame's members.
        /// </summary>
        public static bool IsFrameContainingElement(TotalFrame frame, Element element)
        {
            return frame != null && element != null && frame.ContainsElement(element.UniqueId);
        }
    }
}
