/*
 * Marks a configuration or element as bearing or non-bearing.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum BearingType
    {
        Bearing,
        NonBearing,
    }
}
