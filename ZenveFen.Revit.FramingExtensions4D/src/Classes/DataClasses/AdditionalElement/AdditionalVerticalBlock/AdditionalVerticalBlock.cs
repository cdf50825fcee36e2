/*
 * Holds one additional vertical block: its settings, the frame segment whose beams were created
 * for it, and the element it is anchored to. GetStartSegmentLine and GetStartSegmentElement
 * re-read that element from the document on each call.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock {
    public class AdditionalVerticalBlock : IVerticalBlock {
        public FrameSegment CreatedSegment { get; set; }

        public AdditionalVerticalBlockSettings Settings { get; set; } = new AdditionalVerticalBlockSettings();

        /// <summary>
        /// In case of block, its location to element as point (start of wall or point on chosen wall).
        /// </summary>
        public LineBeamAndSegmentUID StartSegment { get; set; } = new LineBeamAndSegmentUID();

        public AdditionalVerticalBlock() {
        }

        /// <summary>
        /// The info is refreshed before SegmentLine is read, so the line follows the anchored beam.
        /// A null StartSegment gives null.
        /// </summary>
        public Line GetStartSegmentLine(Document doc, TotalFrame frame) {
            if (StartSegment != null) {
                StartSegment.GetSegmentBeamAndRefreshInfo(doc, frame, false);
                return StartSegment.SegmentLine;
            }

            return null;
        }

        public Element GetStartSegmentElement(Document doc, TotalFrame frame) {
            return StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame, false);
        }
    }
}
