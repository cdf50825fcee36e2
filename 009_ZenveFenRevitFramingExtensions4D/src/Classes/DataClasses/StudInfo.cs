namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What is stored on a framing element: the frame host it belongs to and its place in the frame.
    /// </summary>
    public class StudInfo
    {
    }
}
