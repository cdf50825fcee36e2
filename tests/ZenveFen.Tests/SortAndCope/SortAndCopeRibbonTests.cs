using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.SortAndCope.Applications;
using ZenveFen.Revit.SortAndCope.Commands;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// The Sort and Cope start: a button for each Core action.
    /// </summary>
    public class SortAndCopeRibbonTests
    {
        [Fact]
        public void OnStartup_PutsOneButtonForEachCoreAction_OnTheSortAndCopePanel()
        {
            UIControlledApplication application = new UIControlledApplication(new ControlledApplication());

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            RibbonPanel panel = Assert.Single(application.GetRibbonPanels("ZenveFen"));
            Assert.Equal("Sort and Cope", panel.Name);
            string[] actions = panel.GetItems().Cast<PushButton>()
                .Select(b => ((SortAndCopeCommand)Activator.CreateInstance(typeof(StartUp).Assembly.GetType(b.ClassName, true))).Action)
                .ToArray();
            Assert.Equal(new[]
            {
                "CopingAlong", "CopingAlong1", "CopingAlong2", "CopingBetween", "CopingSelected", "Cope",
                "ChangeCopingDistance", "RemoveCopings", "CopingTruss", "CopingColumns", "Coping2Columns", "CopingColumns2Beams"
            }, actions);
            Assert.Equal("Cope Along", panel.GetItems()[0].ItemText);
        }
    }
}
