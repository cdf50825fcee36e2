/*
 * Host kinds for a vertical hole: Top, Bottom, Nogging or AdditionalHorizontal, with Invalid
 * first.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public enum VerticalHoleHostType
    {
        Invalid, // default value
        Top,
        Bottom,
        Nogging,
        AdditionalHorizontal
    }
}
