using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using ZenveFen.Revit.SortAndCope.Menu;

namespace ZenveFen.Revit.SortAndCope.Applications
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            // The language is set before the menu reads its captions.
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            CreateMenu.Create(application);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
