// Stand-in for Autodesk.Revit.UI.ContextualHelpType (Revit API): what the help of a ribbon item points at.
namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType
    {
        None = 0,
        Url = 1,
        ChmFile = 2,
        ContextId = 3,
    }
}
