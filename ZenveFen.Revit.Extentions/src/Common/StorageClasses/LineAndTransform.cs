using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// A line of an element's geometry with the transform that places it in the project.
    /// </summary>
    public class LineAndTransform
    {
        public LineAndTransform(Line line, Transform transform)
        {
            L = line;
            T = transform;
        }

        public Line L { get; private set; }

        public Transform T { get; private set; }

        /// <summary>
        /// The line's direction as placed in the project.
        /// </summary>
        public XYZ GetDirection()
        {
            return (T ?? Transform.Identity).OfVector(L.Direction);
        }

        /// <summary>
        /// The lines of the instance's geometry as placed (its family's reference lines included) that
        /// carry a reference and run across the direction.
        /// </summary>
        public static List<LineAndTransform> GetCenterLine(FamilyInstance instance, XYZ direction)
        {
            var result = new List<LineAndTransform>();
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true };
            AddLines(instance?.get_Geometry(options), direction.Normalize(), result);
            return result;
        }

        private static void AddLines(GeometryElement geometry, XYZ direction, List<LineAndTransform> result)
        {
            if (geometry == null)
            {
                return;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Line line && line.Reference != null &&
                    System.Math.Abs(line.Direction.Normalize().DotProduct(direction)) < 1e-6)
                {
                    result.Add(new LineAndTransform(line, Transform.Identity));
                }
                else if (geometryObject is GeometryInstance geometryInstance)
                {
                    AddLines(geometryInstance.GetInstanceGeometry(), direction, result);
                }
            }
        }
    }
}
