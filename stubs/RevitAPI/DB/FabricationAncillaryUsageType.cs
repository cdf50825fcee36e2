// Stand-in for Autodesk.Revit.DB.FabricationAncillaryUsageType (Revit API): how a part uses an ancillary.
namespace Autodesk.Revit.DB
{
    public enum FabricationAncillaryUsageType
    {
        HasBeenPlaced
    }
}
