using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Header of an opening: its type, its top segment and slope-related options.
    /// </summary>
    public class OpeningHeader
    {
        /// <summary>
        /// Slope is runtime-only and is not stored with the serialized header.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double FrameHostSlope { get; set; }

        public OpeningHeaderType HeaderType { get; set; }

        public TopFrameOpeningSegment TopSegment { get; set; }

        public bool IsSkylightLike { get; set; }

        /// <summary>
        /// Defaults to true, so a header deserialized without this value rotates by slope.
        /// </summary>
        public bool RotateBySlope { get; set; } = true;

        public OpeningHeader()
        {
        }

        public OpeningHeader(Curve curve)
        {
            TopSegment = new TopFrameOpeningSegment(curve);
        }

        /// <summary>
        /// The beams of the top segment; an empty list when there is no segment or curve, or when
        /// collecting them fails.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            var res = new List<FamilyInstance>();
            try
            {
                if (TopSegment?.ProfileCurve != null)
                {
                    res.AddRange(TopSegment.GetAllBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {
                // ignored
            }

            return res;
        }

        /// <summary>Whether the header has beams standing in the document.</summary>
        public bool HasAnyBeams(Document doc)
        {
            return GetAllBeams(doc).Count > 0;
        }

        /// <summary>
        /// Direction across the header in the frame plane: the segment direction crossed with the
        /// frame normal; null when the segment, its curve or the vector is missing.
        /// </summary>
        public XYZ GetVectorOfSingleHeaderSegment(XYZ frameNormal)
        {
            try
            {
                return TopSegment.ProfileCurve.GetVector().CrossProduct(frameNormal);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Deletes the header's beams from the document and forgets them.
        /// </summary>
        public void Delete(Document doc)
        {
            TopSegment?.ProfileCurve?.RemoveAllBeams(doc);
        }
    }
}
