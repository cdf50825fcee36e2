namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// How the dimensions of one direction of a frame are made: whether, where, with which type and offset.
    /// </summary>
    public class FrameDimensionConfigItem
    {
    }
}
