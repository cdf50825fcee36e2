using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The cover plates laid over a frame's top plates, as the framing settings store them.
    /// </summary>
    public class DefaultTopCover : TopPlateFrameInfoSingle
    {
    }
}
