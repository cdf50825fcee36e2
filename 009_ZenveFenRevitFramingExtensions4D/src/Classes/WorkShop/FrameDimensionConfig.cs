namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensions that a frame view gets, one setting each by direction.
    /// </summary>
    public class FrameDimensionConfig
    {
    }
}
