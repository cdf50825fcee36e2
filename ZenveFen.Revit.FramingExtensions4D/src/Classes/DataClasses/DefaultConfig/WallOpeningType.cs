/*
 * Classifies a wall opening as a window, a door, a system opening, or undefined.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum WallOpeningType
    {
        Window,

        Door,

        SystemOpening,

        Undefined,
    }
}
