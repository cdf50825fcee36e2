/*
 * Revit external command that hands its work to a Core object. Execute passes the UIApplication to
 * Start. Start gives Core the action key "cAdvancedConfiguration", a localized transaction name
 * and an empty parameter, then runs Core.Start and returns Core.Result to Revit. With
 * TransactionMode.Manual, Revit opens no transaction for the command.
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
    public class cAdvancedConfiguration : IExternalCommand, ISmartRevitAppWithResult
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
            C.action           = "cAdvancedConfiguration";
            C.TransactionName  = Localization.GetString("cAdvancedConfiguration");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Returns true whatever application data or categories are passed in.
            return true;
        }        
    }
}
