using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// The line along which details are laid out and the line along which that layout is arrayed.
    /// </summary>
    public class LayoutAndArrayLines
    {
        public LayoutAndArrayLines(Line layoutLine, Line arrayLine)
        {
            LayoutLine = layoutLine;
            ArrayLine = arrayLine;
        }

        public Line LayoutLine { get; }

        public Line ArrayLine { get; }
    }
}
