using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.CncWood.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cEHelp : IExternalCommand, ISmartRevitAppWithResult
    {
        #region IExternalCommand
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            return Start(commandData.Application);
        }
        #endregion        

        /// <summary>
        /// Core runs the action; the localization key is the action name.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            var C = new Core();
            C.uiApp            = UiApp;
            C.action           = "cEHelp";
            C.TransactionName  = Localization.GetString("cEHelp");
            C.actionParam      = "";
            C.Start();
            return C.Result;
        }
            
        /// <summary>
        /// The help page of the CNC Exporter, as the host's settings give it for the component; empty
        /// when they give none.
        /// </summary>
        public static string GetHelpURL()
        {
            return ConfigAppDomain.GetHelpAdress(CurrentPackage.Component);
        }

        /// <summary>
        /// Returns true for any selection.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            
            return true;
        }        
    }
}
