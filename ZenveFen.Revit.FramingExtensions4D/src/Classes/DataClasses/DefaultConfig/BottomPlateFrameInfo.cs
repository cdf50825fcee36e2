namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The bottom plates of a frame as the framing settings store them.
    /// </summary>
    public class BottomPlateFrameInfo : BottomPlateFrameInfoSingle
    {
    }
}
