// Stand-in for Autodesk.Revit.DB.TemporaryViewMode (Revit API): the temporary modes of a view.
namespace Autodesk.Revit.DB
{
    public enum TemporaryViewMode
    {
        RevealHiddenElements = 0,
        TemporaryHideIsolate = 1,
    }
}
