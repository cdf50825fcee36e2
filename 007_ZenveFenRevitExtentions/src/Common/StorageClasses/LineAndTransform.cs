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
    }
}
