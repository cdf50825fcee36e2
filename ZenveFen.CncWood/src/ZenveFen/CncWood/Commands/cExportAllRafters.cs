/*
 * Revit command that routes to Core with the action key "cExportAllRafters". The transaction name
 * comes from a separate localization key, "cExportAllRaftersTransaction", not the action key
 * itself. Execute only forwards the UIApplication to Start. Start returns Core.Result after
 * Core.Start completes, and no extra parameter is passed.
 */
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;

namespace ZenveFen.CncWood.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cExportAllRafters : IExternalCommand, ISmartRevitAppWithResult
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
            C.action           = "cExportAllRafters";
            C.TransactionName  = Localization.GetString("cExportAllRaftersTransaction");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Returns true for any input, so availability is never restricted here.
            return true;
        }        
    }
}
