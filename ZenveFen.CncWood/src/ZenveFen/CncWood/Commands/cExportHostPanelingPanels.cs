/*
 * Revit command for host paneling panels, forwarded to Core. Start sets the action key
 * "cExportHostPanelingPanels" and a transaction name localized from that same key, with no action
 * parameter. It then calls Core.Start and returns Core.Result, which Execute passes back to Revit
 * unchanged.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;

namespace ZenveFen.CncWood.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cExportHostPanelingPanels: IExternalCommand, ISmartRevitAppWithResult
    {
        #region IExternalCommand
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            return Start(commandData.Application);
        }
        #endregion        

        public Result Start(UIApplication UiApp)
        {
            var C = new Core();
            C.uiApp            = UiApp;
            C.action           = "cExportHostPanelingPanels";
            C.TransactionName  = Localization.GetString("cExportHostPanelingPanels");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Availability is unconditional: true regardless of arguments.
            return true;
        }        
    }
}
