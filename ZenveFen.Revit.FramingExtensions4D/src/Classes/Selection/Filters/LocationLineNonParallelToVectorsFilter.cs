/*
 * Accepts family instances whose location-line direction is parallel to none of the vectors given
 * at construction, as judged by VectorUtils.AreParallel.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineNonParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineNonParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element element)
        {
            // Other element types and a null element are rejected.
            if (element is FamilyInstance)
            {
                XYZ loc = element.GetVectorOfElementLocationLine();
                if (loc != null)
                {
                    // With no vectors, every family instance that has a location vector passes.
                    // Example: with the single vector (0,0,1), a beam running along X passes and a
                    // vertical column is rejected.
                    foreach (var vector in _vectors)
                    {
                        if (VectorUtils.AreParallel(loc, vector))
                            return false;
                    }

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
