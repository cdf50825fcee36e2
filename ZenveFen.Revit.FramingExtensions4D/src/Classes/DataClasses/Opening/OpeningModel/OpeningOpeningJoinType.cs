/*
 * Kinds of opening-to-opening join; a zero default reads as WindowToWindow, not Invalid.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public enum OpeningOpeningJoinType
    {
        WindowToWindow,
        Invalid,
        DoorToWindow,
        PassThroughBlock
    }
}
