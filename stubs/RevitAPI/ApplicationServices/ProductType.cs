// Stand-in for Autodesk.Revit.ApplicationServices.ProductType (Revit API): which Revit product runs.
namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType
    {
        Unknown = 0,
        Revit = 1,
        MEP = 2,
        Architecture = 3,
        Structure = 4,
        LT = 5,
    }
}
