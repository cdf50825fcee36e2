/*
 * Picks family instances by their structural material type. It keeps no state, so Reset is empty.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets a family instance through when its structural material is the given one.
    /// </summary>
    public class FamilyInstanceStructuralMaterialFilter : IFilter<Element>
    {
        private readonly StructuralMaterialType _material;

        public FamilyInstanceStructuralMaterialFilter(StructuralMaterialType material)
        {
            _material = material;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            // Anything that is not a FamilyInstance, null included, fails the pattern match and is
            // rejected.
            return item is FamilyInstance instance && instance.StructuralMaterialType == _material;
        }

        public void Reset()
        {
        }
    }
}
