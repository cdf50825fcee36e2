// Stand-in for Autodesk.Revit.DB.FabricationAncillaryType (Revit API): the kind of an ancillary.
namespace Autodesk.Revit.DB
{
    public enum FabricationAncillaryType
    {
        EQOutlineRod,
        EQFixityRod
    }
}
