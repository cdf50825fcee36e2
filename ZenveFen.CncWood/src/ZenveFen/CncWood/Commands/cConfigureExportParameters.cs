/*
 * Revit command whose only work is done by Core. Start sets the action key
 * "cConfigureExportParameters", the matching localized transaction name and an empty action
 * parameter, in that order, before calling Core.Start. Core.Result is returned unchanged to
 * Execute and so to Revit. Transaction mode is manual.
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
    public class cConfigureExportParameters : IExternalCommand, ISmartRevitAppWithResult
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
            C.action           = "cConfigureExportParameters";
            C.TransactionName  = Localization.GetString("cConfigureExportParameters");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Always reports the command as available, ignoring both arguments.
            return true;
        }        
    }
}
