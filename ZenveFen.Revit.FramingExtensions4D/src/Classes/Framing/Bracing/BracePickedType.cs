/*
 * Whether a picked brace is vertical (value 0) or horizontal (value 1).
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public enum BracePickedType
    {
        Vertical,
        Horizontal
    }
}
