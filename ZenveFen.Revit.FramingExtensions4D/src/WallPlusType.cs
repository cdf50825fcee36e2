/*
 * Wall material kinds; Invalid is -1, so the default value 0 means Wood.
 */
namespace ZenveFen.Revit.FramingExtensions4D
{
    public enum WallPlusType
    {
        Wood = 0,
        Steel = 1,
        WoodAndSteel = 2,
        Concrete = 3,
        Invalid = -1
    }
}
