using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>
    /// Tells whether a line crosses a part.
    /// </summary>
    public interface IIntersectionCheck
    {
        bool Intersects(Line line);
    }
}
