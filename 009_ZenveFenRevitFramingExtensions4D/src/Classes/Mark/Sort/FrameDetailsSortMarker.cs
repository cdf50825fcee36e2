namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Sort marks the details of frames.
    /// </summary>
    public class FrameDetailsSortMarker
    {
    }
}
