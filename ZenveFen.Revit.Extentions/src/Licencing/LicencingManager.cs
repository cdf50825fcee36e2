using System;
using Ac.Server;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.Licencing
{
    /// <summary>
    /// Starts the protected tools of the add-ins: a tool runs only when the licence server grants
    /// a licence for it.
    /// </summary>
    public static class LicencingManager
    {
        /// <summary>
        /// Asks the licence server for a licence of the tool (named by the assembly that holds it)
        /// and runs the tool only when one is granted; a refusal is shown to the user and the tool
        /// does not run.
        /// </summary>
        public static void LaunchProtectedTool(Action tool)
        {
            string toolId = tool.Method.DeclaringType.Assembly.GetName().Name;

            Licence licence = LicenceServer.RequestLicence(toolId, Environment.MachineName, Environment.UserName);
            if (licence == null)
            {
                TaskDialog.Show(toolId, "No licence was granted for this tool, so it does not run.");
                return;
            }

            tool();
        }
    }
}
