/*
 * Accepts elements whose location-line direction is not parallel to the plane given at
 * construction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineNotParallelToPlane : ISelectionFilter
    {
        private readonly Plane _plane;

        public LocationLineNotParallelToPlane(Plane plane)
        {
            _plane = plane;
        }

        public bool AllowElement(Element elem)
        {
            // Unlike the vector filters, no element type or null vector check happens before the
            // plane test.
            return !PlaneUtils.IsVectorParallelToPlane(_plane, elem.GetVectorOfElementLocationLine());
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
