using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Locations of elements.
    /// </summary>
    public static class LocationUtils
    {
        /// <summary>
        /// The curve of an element placed along a curve; null for any other element.
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// The line of an element placed along a straight line; null for any other element.
        /// </summary>
        public static Line GetLocationCurveLine(this Element element)
        {
            return GetLocationCurveCurve(element) as Line;
        }

        /// <summary>
        /// The point of an element placed by a point; null for any other element.
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element)
        {
            return (element?.Location as LocationPoint)?.Point;
        }
    }
}
