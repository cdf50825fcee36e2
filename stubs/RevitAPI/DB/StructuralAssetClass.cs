// Stand-in for Autodesk.Revit.DB.StructuralAssetClass (Revit API): the kind of material a structural asset describes.
namespace Autodesk.Revit.DB
{
    public enum StructuralAssetClass
    {
        Undefined = 0,
        Basic = 1,
        Generic = 2,
        Metal = 3,
        Concrete = 4,
        Wood = 5,
        Liquid = 6,
        Gas = 7,
        Plastic = 8,
    }
}
