// Stand-in for Autodesk.Revit.DB.DisplayUnit (Revit API): the unit system a document shows.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        IMPERIAL = 0,
        METRIC = 1
    }
}
