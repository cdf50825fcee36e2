namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// A selection filter that gives the frame of an element from the frames it keeps.
    /// </summary>
    public interface ICachedFramesGet
    {
    }
}
