/*
 * Revit add-in entry point: at startup it restores the original culture, sets the UI language,
 * flags the menu as started from Revit and builds the ribbon menu; shutdown does nothing.
 */
using Ac.Mui.Utils;
using ZenveFen.CncWood.Menu;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Ac.Mui;

namespace ZenveFen.CncWood.Applications
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            // Must be set before CreateMenu.Create, because Create runs its update check only when
            // this flag is true.
            CreateMenu.InitializedFromRevitStartUp = true;
            CreateMenu.Create(application);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
