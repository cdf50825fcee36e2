/*
 * Two placements of a text note relative to a dimension line, each carrying a localization key
 * with a display label.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.WorkshopDrawings.TextNote
{
    public enum TextNotePosition
    {
        [LocalizationKey("xx", "Center of Dimension Line", "")]
        CenterToLine = 0,
        [LocalizationKey("xx", "Alligned with Dimension Text", "")]
        AboveLine = 1,
    }
}
