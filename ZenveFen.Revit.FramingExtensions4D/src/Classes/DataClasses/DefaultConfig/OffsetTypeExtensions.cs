/*
 * Tests an OffsetType against Vertically and Horizontally; any other value fails both tests.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class OffsetTypeExtensions
    {
        public static bool IsVertical(this OffsetType offsetType) => offsetType == OffsetType.Vertically;

        public static bool IsHorizontal(this OffsetType offsetType) => offsetType == OffsetType.Horizontally;
    }
}
