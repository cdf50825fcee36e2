using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    /// <summary>
    /// A tool that can be started on a running Revit without a command's call data, and that says how
    /// it ended.
    /// </summary>
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }
}
