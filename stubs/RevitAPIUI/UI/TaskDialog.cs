// Stands in for Autodesk.Revit.UI.TaskDialog (Revit's message dialog). There is no Revit window
// here, so the dialog is written to the console and closes at once.
using System;

namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("[" + title + "] " + mainInstruction);
            return TaskDialogResult.Close;
        }
    }
}
