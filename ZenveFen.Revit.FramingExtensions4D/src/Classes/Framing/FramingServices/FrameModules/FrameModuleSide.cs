/*
 * Side of a frame module; the zero default is Undefined, then Left and Right.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    public enum FrameModuleSide
    {
        Undefined,
        Left,
        Right
    }
}
