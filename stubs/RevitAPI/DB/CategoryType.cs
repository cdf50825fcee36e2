// Stand-in for Autodesk.Revit.DB.CategoryType (Revit API): the kind of a category.
namespace Autodesk.Revit.DB
{
    public enum CategoryType
    {
        Invalid = 0,
        Model = 1,
        Annotation = 2,
        Internal = 3,
        AnalyticalModel = 4
    }
}
