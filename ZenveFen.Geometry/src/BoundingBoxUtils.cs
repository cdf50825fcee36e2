using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Copies and grows bounding boxes; outlines around boxes and points.
    /// </summary>
    public static class BoundingBoxUtils
    {
        /// <summary>A box of the same corners, transform and bounds in force.</summary>
        public static BoundingBoxXYZ Clone(this BoundingBoxXYZ box)
        {
            var clone = new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = box.Transform, Enabled = box.Enabled };
            for (int dimension = 0; dimension < 3; dimension++)
            {
                clone.set_MinEnabled(dimension, box.get_MinEnabled(dimension));
                clone.set_MaxEnabled(dimension, box.get_MaxEnabled(dimension));
            }
            return clone;
        }

        /// <summary>Makes min the lowest and max the highest of the two corners, coordinate by coordinate.</summary>
        public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
        {
            XYZ low = new XYZ(System.Math.Min(min.X, max.X), System.Math.Min(min.Y, max.Y), System.Math.Min(min.Z, max.Z));
            XYZ high = new XYZ(System.Math.Max(min.X, max.X), System.Math.Max(min.Y, max.Y), System.Math.Max(min.Z, max.Z));
            min = low;
            max = high;
        }

        /// <summary>Grows the box by the distance on every side, in all three directions.</summary>
        public static void Expand3(this BoundingBoxXYZ box, double distance)
        {
            var offset = new XYZ(distance, distance, distance);
            box.Min = box.Min - offset;
            box.Max = box.Max + offset;
        }

        public static Outline GetOutline(BoundingBoxXYZ box)
        {
            return new Outline(box.Min, box.Max);
        }

        /// <summary>
        /// The outline of the element's bounding box (in model space).
        /// </summary>
        public static Outline GetOutline(Element element)
        {
            return GetOutline(element.get_BoundingBox(null));
        }

        /// <summary>
        /// The outline around all the elements' bounding boxes.
        /// </summary>
        public static Outline GetOutline(IEnumerable<Element> elements)
        {
            var corners = elements.Select(e => e.get_BoundingBox(null)).Where(b => b != null)
                .SelectMany(b => new[] { b.Min, b.Max }).ToList();
            return OutlineAround(corners);
        }

        /// <summary>
        /// The outline around the two points, whichever corners they are.
        /// </summary>
        public static Outline GetOutline(Document document, XYZ point1, XYZ point2)
        {
            return OutlineAround(new List<XYZ> { point1, point2 });
        }

        private static Outline OutlineAround(List<XYZ> points)
        {
            return new Outline(new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }
    }
}
