namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>
    /// Tells whether a curve crosses a part.
    /// </summary>
    public interface IIntersectionCheck
    {
    }
}
