/*
 * Adds nothing to FamilyInstanceHost; every member is inherited from it.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class PointBasedFamilyInstanceHeightBasisZ: FamilyInstanceHost
    {
        public PointBasedFamilyInstanceHeightBasisZ(FamilyInstance element) : base(element)
        {
            
        }
    }
}
