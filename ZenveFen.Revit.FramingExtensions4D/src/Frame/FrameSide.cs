/*
 * Lists the side choices for a frame: left, right, center, distance, automatic and offset forms,
 * with Undefined first.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Frame
{
    public enum FrameSide
    {
        Undefined,
        Left,
        Right,
        Sided,
        Center,
        Distance,
        ExternalAutomatic,
        AutomaticSideAndExternalHorizontalCenter,
        LeftAndRight,
        FrameOffsetLeft
    }
}
