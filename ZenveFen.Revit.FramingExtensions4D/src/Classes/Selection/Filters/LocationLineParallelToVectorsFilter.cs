/*
 * Accepts family instances whose location-line direction is parallel to at least one vector given
 * at construction; it is the counterpart of LocationLineNonParallelToVectorsFilter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element is FamilyInstance)
                {
                    XYZ loc = element.GetVectorOfElementLocationLine();
                    if (loc != null)
                    {
                        // The first parallel vector accepts. With no vectors, or with a null
                        // element or location vector, the result is false, the opposite of the
                        // non-parallel filter for an empty list.
                        foreach (var vector in _vectors)
                        {
                            if (VectorUtils.AreParallel(loc, vector))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
