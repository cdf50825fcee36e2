using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class TextNoteUtils
    {
        // A foot has 12 inches of 72 points each.
        private const double PointsPerFoot = 864;

        /// <summary>
        /// When set, notes are placed by the methods that Revit 2016 brought, and their width is
        /// left as Revit makes it.
        /// </summary>
        public static bool InsertTextNotesBy2016Methods { get; set; }

        public static List<TextNoteType> GetAllTextNoteTypes(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).Cast<TextNoteType>().ToList();
        }

        /// <summary>
        /// Places the note in the view, turned by rotation (radians) about the view direction.
        /// Without a type, the document's default text type is used. Returns null when Revit
        /// refuses the note.
        /// </summary>
        public static Autodesk.Revit.DB.TextNote NewTextNote(Document doc, View view, XYZ position, TextAlignFlags alignment, string text, TextNoteType textNoteType, double rotation)
        {
            try
            {
                var options = new TextNoteOptions(textNoteType?.Id ?? doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType))
                {
                    HorizontalAlignment = GetHorizontalAlignment(alignment),
                    Rotation = rotation
                };
                return Autodesk.Revit.DB.TextNote.Create(doc, view.Id, position, text, options);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The font of the type at its text size, measured in points.
        /// </summary>
        public static Font GetFont(TextNoteType textNoteType)
        {
            var fontName = textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).AsString();
            var textSize = textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            return new Font(fontName, (float)(textSize * PointsPerFoot), GraphicsUnit.Point);
        }

        /// <summary>
        /// The size that the text takes in the font, in points; a text of several lines is as wide
        /// as its widest line.
        /// </summary>
        public static SizeF GetTextWidth(Font font, string text)
        {
            using (var bitmap = new Bitmap(1, 1))
            {
                bitmap.SetResolution(72, 72);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.PageUnit = GraphicsUnit.Point;
                    return graphics.MeasureString(text ?? string.Empty, font);
                }
            }
        }

        /// <summary>
        /// Widens the note, if it is narrower than its text in the type's font with the type's
        /// leader offset on both sides, so that the text does not wrap.
        /// </summary>
        public static void FixWidthToFit(this Autodesk.Revit.DB.TextNote textNote)
        {
            var textNoteType = textNote.TextNoteType;
            using (var font = GetFont(textNoteType))
            {
                var neededWidth = GetTextWidth(font, textNote.Text).Width / PointsPerFoot
                                  + 2 * textNoteType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.LEADER_OFFSET_SHEET);
                if (textNote.Width < neededWidth)
                    textNote.Width = neededWidth;
            }
        }

        private static HorizontalTextAlignment GetHorizontalAlignment(TextAlignFlags alignment)
        {
            if ((alignment & TextAlignFlags.TEF_ALIGN_RIGHT) != 0)
                return HorizontalTextAlignment.Right;
            if ((alignment & TextAlignFlags.TEF_ALIGN_CENTER) != 0)
                return HorizontalTextAlignment.Center;
            return HorizontalTextAlignment.Left;
        }
    }
}
