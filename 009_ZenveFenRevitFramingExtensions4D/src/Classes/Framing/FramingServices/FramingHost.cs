namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// An element framed by the add-in (wall, floor, roof or part), with its parent host and frames.
    /// </summary>
    public class FramingHost
    {
    }
}
