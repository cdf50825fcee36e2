namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements
{
    /// <summary>
    /// Finds the vertical frame element nearest to a point of a frame.
    /// </summary>
    public interface INearestStudFinder
    {
    }
}
