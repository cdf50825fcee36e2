using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Collectors of a document's elements narrowed by place.
    /// </summary>
    public static class FilteredElementCollectorUtils
    {
        /// <summary>
        /// A collector of the elements whose bounding box contains the point (touching counts).
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPointContains(Document doc, XYZ point)
        {
            return new FilteredElementCollector(doc).WherePasses(new BoundingBoxIntersectsFilter(new Outline(point, point)));
        }
    }
}
