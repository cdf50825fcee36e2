// Stand-in for Autodesk.Revit.DB.HostObjAttributes (Revit API): the type of a wall, floor or roof, with its layers.
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _compoundStructure;

        /// <summary>The type's layers; null for a type that has none.</summary>
        public CompoundStructure GetCompoundStructure() => _compoundStructure;

        public void SetCompoundStructure(CompoundStructure structure) => _compoundStructure = structure;
    }
}
