using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The top plates of a frame as the framing settings store them.
    /// </summary>
    public class TopPlateFrameInfo : TopPlateFrameInfoSingle
    {
    }
}
