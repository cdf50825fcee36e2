// Stand-in for Autodesk.Revit.DB.Family (Revit API): a loaded family.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public FamilyPlacementType FamilyPlacementType { get; set; } = FamilyPlacementType.OneLevelBased;

        /// <summary>The structural material that the family is made for.</summary>
        public Structure.StructuralMaterialType StructuralMaterialType { get; set; } = Structure.StructuralMaterialType.Undefined;

        /// <summary>The ids of the family's types in its document.</summary>
        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(new FilteredElementCollector(Document).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }
}
