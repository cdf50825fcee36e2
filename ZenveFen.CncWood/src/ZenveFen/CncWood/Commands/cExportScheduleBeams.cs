/*
 * Revit external command that runs the cExportScheduleBeams action on a new Core and hands back
 * the Result that Core holds.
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
    public class cExportScheduleBeams : IExternalCommand, ISmartRevitAppWithResult
    {
        #region IExternalCommand
        /// <summary>
        /// Revit's entry point; it passes on only the application and leaves message and elements
        /// unchanged.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            return Start(commandData.Application);
        }
        #endregion        

        public Result Start(UIApplication UiApp)
        {
            var C = new Core();
            C.uiApp            = UiApp;
            C.action           = "cExportScheduleBeams";
            // The localization key is the action name with Transaction appended.
            C.TransactionName  = Localization.GetString("cExportScheduleBeamsTransaction");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            // Returns true for every input, so this check never disables the command.
            return true;
        }        
    }
}
