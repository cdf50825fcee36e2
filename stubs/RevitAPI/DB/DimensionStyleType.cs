// Stand-in for Autodesk.Revit.DB.DimensionStyleType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType
    {
        Linear = 0,
    }
}
