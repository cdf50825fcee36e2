// Stand-in for Autodesk.Revit.UI.IExternalCommand (Revit API): a command that Revit runs from a button.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
