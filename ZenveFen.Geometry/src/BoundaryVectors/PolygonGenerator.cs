using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenveFen.Geometry.BoundaryVectors
{
    /// <summary>
    /// Shapes of members for the previews of joins.
    /// </summary>
    public static class PolygonGenerator
    {
        /// <summary>Width of the standard member's section, in preview units.</summary>
        public const double StandardWidth = 50;

        /// <summary>Depth of the standard member's section, in preview units.</summary>
        public const double StandardHeight = 200;

        /// <summary>
        /// The section of a standard member: a StandardWidth by StandardHeight rectangle with its
        /// top left corner at the origin, outlined in black; a selected member is filled orange,
        /// any other light grey.
        /// </summary>
        public static Polygon GenrateStandartPolygon(bool isSelected)
        {
            var polygon = new Polygon
            {
                Stroke = Brushes.Black,
                StrokeThickness = 2,
                Fill = isSelected ? Brushes.Orange : Brushes.LightGray
            };
            polygon.Points.Add(new Point(0, 0));
            polygon.Points.Add(new Point(StandardWidth, 0));
            polygon.Points.Add(new Point(StandardWidth, StandardHeight));
            polygon.Points.Add(new Point(0, StandardHeight));
            return polygon;
        }
    }
}
