using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements
{
    /// <summary>
    /// Finds, from a point of a frame, the line of the nearest vertical frame element on the given side.
    /// </summary>
    public interface INearestStudFinder
    {
        Line FindNearest(XYZ point, XYZ side);
    }
}
