namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>
    /// Which elements of a frame are fetched as vertical lines and beams.
    /// </summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
    }
}
