// Stand-in for Autodesk.Revit.DB.Family (Revit API): a loaded family.
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public FamilyPlacementType FamilyPlacementType { get; set; } = FamilyPlacementType.OneLevelBased;
    }
}
