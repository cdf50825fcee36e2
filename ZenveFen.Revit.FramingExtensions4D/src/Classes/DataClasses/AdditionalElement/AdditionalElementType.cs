/*
 * Two enums classify added framing elements. The first gives the element's orientation or kind;
 * the second tells whether a horizontal one is standard or added as an external element.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public enum AdditionalElementType
    {
        Vertical,

        Horizontal,

        Diagonal,

        SupportStudVertical,

        VerticalBlock,
    }

    public enum AdditionalHorizontalElementType
    {
        Standart,

        AddedAsExternalElement,
    }
}
