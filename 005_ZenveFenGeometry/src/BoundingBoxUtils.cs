using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Copies and grows bounding boxes.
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

        /// <summary>Grows the box by the distance on every side, in all three directions.</summary>
        public static void Expand3(this BoundingBoxXYZ box, double distance)
        {
            var offset = new XYZ(distance, distance, distance);
            box.Min = box.Min - offset;
            box.Max = box.Max + offset;
        }
    }
}
