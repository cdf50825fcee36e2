/*
 * Posts Revit's built-in Transfer Project Standards command, but only when a UI application is
 * given and Revit reports the command can be posted; the posted command runs after the current
 * command ends.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public class OpenRevitTransferProjectsWindow
    {
        public static void Open(UIApplication uiApp)
        {
            if (uiApp != null)
            {
                RevitCommandId commandId = RevitCommandId.LookupPostableCommandId(PostableCommand.TransferProjectStandards);
                if (uiApp.CanPostCommand(commandId))
                {
                    uiApp.PostCommand(commandId);
                }
            }
        }
    }
}
