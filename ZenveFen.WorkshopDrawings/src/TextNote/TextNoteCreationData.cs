/*
 * Carries what TextNoteManager gathers for one note: insertion point, underline start and
 * direction, offset, text, alignment, rotation in radians and the simplified position.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;

namespace ZenveFen.WorkshopDrawings.TextNote
{
    public class TextNoteCreationData
    {
        /// <summary>
        /// Insertion point; it differs from the underline start by the offset.
        /// </summary>
        public XYZ Possition { get; set; }
        public XYZ TextNodeUnderlineStartPossition { get; set; }
        public XYZ TextNodeUnderlineDirection { get; set; }
        public double Offset { get; set; }
        public string Text { get; set; }
        public TextAlignFlags Alignment { get; set; }
        public double Rotation { get; set; }

        public PositionType SimplifiedPosition { get; set; }
    }
}
