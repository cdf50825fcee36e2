namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// An item with the number of the plate it belongs to.
    /// </summary>
    public class PlateNumberAndItem<T>
    {
    }
}
