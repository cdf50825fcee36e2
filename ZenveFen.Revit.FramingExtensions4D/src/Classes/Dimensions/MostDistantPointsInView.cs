using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// The outermost points of what a view shows: at its top, bottom, left and right.
    /// </summary>
    public class MostDistantPointsInView
    {
        public XYZ Top { get; set; }

        public XYZ Bottom { get; set; }

        public XYZ Left { get; set; }

        public XYZ Right { get; set; }
    }
}
