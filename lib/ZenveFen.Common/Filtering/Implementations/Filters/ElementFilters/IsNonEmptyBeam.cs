using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets a beam through: a family instance of the given structural material placed along a
    /// location curve, whose geometry holds some volume.
    /// </summary>
    public class IsNonEmptyBeam : IFilter<Element>
    {
        private readonly FamilyInstanceStructuralMaterialFilter _material;
        private readonly IsNonZeroVolumeFilter _volume = new IsNonZeroVolumeFilter(0);

        public IsNonEmptyBeam(StructuralMaterialType material)
        {
            _material = new FamilyInstanceStructuralMaterialFilter(material);
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            return _material.Belongs(item) && item.Location is LocationCurve && _volume.Belongs(item);
        }

        public void Reset()
        {
        }
    }
}
