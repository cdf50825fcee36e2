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

        /// <summary>
        /// A collector of the elements whose bounding box meets the box between the two corners; with
        /// notElementTypes, of the placed elements only.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(this Document doc, XYZ min, XYZ max, bool notElementTypes)
        {
            var collector = new FilteredElementCollector(doc).WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
            return notElementTypes ? collector.WhereElementIsNotElementType() : collector;
        }

        /// <summary>
        /// A collector of the elements whose bounding box meets the box between the two points (the ends
        /// of a vertical search line).
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutlinePointsVertical(this Document doc, XYZ point1, XYZ point2)
        {
            return new FilteredElementCollector(doc).WherePasses(new BoundingBoxIntersectsFilter(ZenveFen.Geometry.BoundingBoxUtils.GetOutline(doc, point1, point2)));
        }

        public static FilteredElementCollector GetFilteredElementCollectorByClass(this Document doc, System.Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type);
        }
    }
}
