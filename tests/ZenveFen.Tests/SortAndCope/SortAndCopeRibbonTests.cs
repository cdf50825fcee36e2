/*
 * Checks that start-up builds the Sort and Cope ribbon, and that a ribbon command run without a
 * licence has no effect. The first test reads each button's class name back through reflection,
 * creates the command, and compares the ordered list of actions. The second test runs cCope
 * against a document where a joist and a main member are queued for picking. It captures console
 * output and cancels any dialog by timer, then checks that the refusal was printed and that the
 * joist is unchanged.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.SortAndCope.Applications;
using ZenveFen.Revit.SortAndCope.Commands;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// The Sort and Cope start: a button for each Core action, and a command that the licence check
    /// refuses.
    /// </summary>
    public class SortAndCopeRibbonTests
    {
        [Fact]
        public void OnStartup_PutsOneButtonForEachCoreAction_OnTheSortAndCopePanel()
        {
            UIControlledApplication application = new UIControlledApplication(new ControlledApplication());

            // OnStartup must succeed before any panel can be inspected.
            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            // A single panel must exist under the ZenveFen tab.
            RibbonPanel panel = Assert.Single(application.GetRibbonPanels("ZenveFen"));
            Assert.Equal("Sort and Cope", panel.Name);
            // Each button's ClassName is resolved in the StartUp assembly, with a throw if it is
            // missing. The class is then instantiated and cast to SortAndCopeCommand so its Action
            // can be read, and the button order must match the list exactly.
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

        [Fact]
        public void CommandFromTheRibbon_IsRefusedByTheLicenceCheck()
        {
            // The returned UIApplication answers picks with the joist, so any pick the command
            // makes would change what the later PickObject call returns.
            UIApplication uiApp = OpenWithJoistAndMainPicked(out FamilyInstance main, out FamilyInstance joist);

            // Were the command to run, its coping distance dialog would be cancelled, not left open.
            System.Windows.Forms.Timer cancelDialogs = new System.Windows.Forms.Timer { Interval = 50 };
            // Every 50 ms, each open form is given a Cancel result. The list is copied first
            // because setting DialogResult on a modal form closes it, which would change OpenForms
            // during the loop.
            cancelDialogs.Tick += (sender, e) =>
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            };
            cancelDialogs.Start();
            TextWriter console = Console.Out;
            StringWriter shown = new StringWriter();
            // Console output is redirected so that the refusal text can be read afterwards.
            Console.SetOut(shown);
            try
            {
                string message = string.Empty;
                new cCope().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            finally
            {
                // The console and the timer are restored in finally, so a throwing Execute cannot
                // leave them redirected or running.
                Console.SetOut(console);
                cancelDialogs.Stop();
            }

            Assert.Contains("No licence was granted", shown.ToString());
            // The next pick still returns the joist, so the refused command consumed no pick. The
            // joist also has no coping and no cutback.
            Assert.Equal(joist.Id, uiApp.ActiveUIDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element).ElementId);
            Assert.Empty(joist.GetCopingIds());
            Assert.Equal(0, StartCutback(joist));
        }
    }
}
