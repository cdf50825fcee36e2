/*
 * Filters elements by structural material type, compared as an int, where the value -1 marks the
 * filter as inactive.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class FilterElementsConfiguration
    {
        public int FilterByStructuralMaterialType = -1;

        public bool IsFilterActive()
        {
            return this.FilterByStructuralMaterialType != -1;
        }

        /// <summary>
        /// Any element that is not a FamilyInstance fails, and a null element fails too.
        /// </summary>
        public bool PassesFilter(Element element)
        {
            var familyInstance = element as FamilyInstance;

            return familyInstance != null && (int)familyInstance.StructuralMaterialType == this.FilterByStructuralMaterialType;
        }
    }
}
