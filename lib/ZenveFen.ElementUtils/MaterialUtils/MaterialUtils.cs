using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.MaterialUtils
{
    /// <summary>
    /// The materials of elements.
    /// </summary>
    public static class MaterialUtils
    {
        /// <summary>
        /// A new material of the name in the document.
        /// </summary>
        public static Material CreateMaterial(Document document, string name)
        {
            return document.GetElement(Material.Create(document, name)) as Material;
        }

        /// <summary>
        /// The member's structural material; for an element without one, the first of its
        /// materials; null when it has none.
        /// </summary>
        public static Material GetStructuralOrFirstElementMaterial(this Element element)
        {
            if (element == null)
            {
                return null;
            }
            var structural = (element as FamilyInstance)?.StructuralMaterialId;
            if (structural != null && structural != ElementId.InvalidElementId)
            {
                return element.Document.GetElement(structural) as Material;
            }
            var first = element.GetMaterialIds(false).FirstOrDefault();
            return first == null ? null : element.Document.GetElement(first) as Material;
        }

        /// <summary>
        /// The same material (same id), or both none.
        /// </summary>
        public static bool IsMaterialsEqual(this Material material, Material other)
        {
            return material?.Id == other?.Id;
        }
    }
}
