/*
 * Gives the side, left or right, on which an element is inserted. Each member has a localization
 * key and a caption.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum InsertDirection
    {
        [Localized("columnNameLeft", "Left")]
        Left,

        [Localized("columnNameRight", "Right")]
        Right,
    }
}
