/*
 * Scope of an opening update: Full, or only horizontal or vertical elements.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public enum OpeningUpdateMode
    {
        Full,
        OnlyHorizontalElements,
        OnlyVerticalElements
    }
}
