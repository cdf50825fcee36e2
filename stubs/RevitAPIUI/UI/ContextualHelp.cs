// Stand-in for Autodesk.Revit.UI.ContextualHelp (Revit API): the help that F1 opens over a ribbon item.
namespace Autodesk.Revit.UI
{
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }

        public string HelpPath { get; set; }
    }
}
