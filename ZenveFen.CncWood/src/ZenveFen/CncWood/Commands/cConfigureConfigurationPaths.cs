/*
 * Revit command for configuring configuration paths. Execute and Start set up a Core object with
 * the action key "cConfigureConfigurationPaths", a transaction name localized from the same key
 * and an empty parameter. They start it and return its Result. Because the transaction mode is
 * manual, any transaction has to be opened after Core.Start is called.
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
    public class cConfigureConfigurationPaths : IExternalCommand, ISmartRevitAppWithResult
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
            C.action           = "cConfigureConfigurationPaths";
            C.TransactionName  = Localization.GetString("cConfigureConfigurationPaths");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Availability does not depend on the application or the selected categories.
            return true;
        }        
    }
}
