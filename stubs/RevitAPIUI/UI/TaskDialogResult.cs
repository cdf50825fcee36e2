// Stands in for Autodesk.Revit.UI.TaskDialogResult: the button that closed a TaskDialog.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        Close = 8
    }
}
