using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Locations of elements.
    /// </summary>
    public static class LocationUtils
    {
        /// <summary>
        /// The point of an element placed by a point; null for any other element.
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element)
        {
            return (element?.Location as LocationPoint)?.Point;
        }
    }
}
