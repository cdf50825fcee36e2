/*
 * Source of a start flange: default, self, or external.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum StartFlangeType
    {
        Default,
        Self,
        External,
    }
}
