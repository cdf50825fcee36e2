/*
 * Side used for zero spacing of noggings: none, left, or right.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum NoggingZeroSpacingType
    {
        None,

        Left,

        Right
    }
}
