/*
 * Whether a frame opening is a standard opening or a joined one.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum FrameOpeningType
    {
        StandardOpening,
        JoinedOpening
    }
}
