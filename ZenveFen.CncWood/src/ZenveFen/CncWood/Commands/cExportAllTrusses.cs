/*
 * Revit command that sets up Core with the action key "cExportAllTrusses" and an empty parameter.
 * The transaction name is read from the localization key "cExportAllTrussesTransaction", which
 * differs from the action key. Start runs Core.Start only after all fields are assigned, then
 * returns Core.Result through Execute to Revit.
 */
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;

namespace ZenveFen.CncWood.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cExportAllTrusses: IExternalCommand, ISmartRevitAppWithResult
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
            C.action           = "cExportAllTrusses";
            C.TransactionName  = Localization.GetString("cExportAllTrussesTransaction");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // No check is made on the application or categories; true is returned unconditionally.
            return true;
        }        
    }
}
