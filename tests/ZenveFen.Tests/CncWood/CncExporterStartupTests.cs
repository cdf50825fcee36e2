/*
 * Checks what the CNC Exporter's startup builds on the ribbon for each saw type, and that a ribbon
 * command refuses to run without a licence. The first test sets the shared saw value, runs the
 * startup and reads the single pull-down button's command class names, once per saw. It then
 * checks that the saws together offer 22 commands and that every one of them resolves to an
 * external command in the startup assembly. The second test runs a configuration command on an
 * open document and reads what it wrote to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncWood.Applications;
using ZenveFen.CncWood.Commands;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Tests.Utilities;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The CNC Exporter's start: its drop-down of the commands that its saw (Core.SawType) serves; a command
    /// from the ribbon is refused by the licence check.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)] // Core.SawType is shared by the run, as the export tests' saws are
    public class CncExporterStartupTests
    {
        [Fact]
        public void OnStartup_BuildsTheCncExporterDropDown_WithTheCommandsOfItsSaw_AndTheSawsTogetherServeAllButAbout()
        {
            // The value in effect when the test starts is kept so that the finally block can put
            // it back for the other tests in the collection.
            object sawBefore = CncExportJobTests.CoreSawType;
            try
            {
                // With the saw value the run already has, only the two configuration commands and
                // help are offered.
                Assert.Equal(new[] { typeof(cConfigureConfigurationPaths), typeof(cConfigureExportParameters), typeof(cEHelp) }.Select(t => t.FullName),
                    Commands(sawBefore));

                var saws = new[] { CncType.Hundegger_BVX, CncType.Randek, CncType.WEINMANN_BTLx, CncType.WEINMANN_WUP, CncType.WEINMANN_WUP_ST,
                    CncType.RandekCDT4, CncType.WEINMANN_BTL, CncType.WEINMANN_BTL_CLT, CncType.Hundegger_BVX2_Paneling, CncType.EasyFrame };
                // Distinct merges commands that several saws share, so 22 counts different
                // classes, not menu entries.
                List<string> all = saws.SelectMany(saw => Commands(saw)).Distinct().ToList();
                Assert.Equal(22, all.Count);
                Assert.DoesNotContain(typeof(cAbout).FullName, all); // shown to a single-user licence, which none grants here
                // GetType with true throws if a class name is not found in the startup assembly,
                // so a name that doesn't resolve fails here rather than yielding null.
                Assert.All(all, c => Assert.True(typeof(IExternalCommand).IsAssignableFrom(typeof(StartUp).Assembly.GetType(c, true))));
                Assert.Contains(typeof(cExportScheduleWallFrames).FullName, Commands(CncType.EasyFrame));
            }
            finally
            {
                CncExportJobTests.CoreSawType = sawBefore;
            }
        }

        /// <summary>
        /// Sets the saw first because the startup reads it while it builds the menu. Single across
        /// every tab's panels requires the startup to add exactly one pull-down button, and ToList
        /// fixes the names before the next call changes the saw.
        /// </summary>
        private static IEnumerable<string> Commands(object saw)
        {
            CncExportJobTests.CoreSawType = saw;
            var application = new UIControlledApplication(new ControlledApplication());
            // A failed startup stops the test here, before the ribbon is searched.
            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));
            PulldownButton exporter = application.GetRibbonTabNames().SelectMany(application.GetRibbonPanels)
                .SelectMany(p => p.GetItems()).OfType<PulldownButton>().Single();
            Assert.Equal("CNC Exporter", exporter.ItemText);
            return exporter.GetItems().Select(b => b.ClassName).ToList();
        }

        [Fact]
        public void CommandFromTheRibbon_IsRefusedByTheLicenceCheck()
        {
            var doc = new Document();
            // One framing member, 45 by 145, from the origin to 10 along X, gives the command a
            // selection to act on.
            FamilyInstance member = Member(doc, FramingType(doc, 45, 145), XYZ.Zero, new XYZ(10, 0, 0));
            UIApplication uiApp = OpenWithSelected(doc, member);
            // The refusal is only written to the console, so standard output is redirected into a
            // writer the test can read.
            TextWriter console = Console.Out;
            var shown = new StringWriter();
            Console.SetOut(shown);
            try
            {
                string message = string.Empty;
                new cConfigureExportParameters().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            finally
            {
                // Restored in finally so that a throwing Execute does not leave later tests
                // writing into this writer.
                Console.SetOut(console);
            }

            Assert.Contains("No licence was granted", shown.ToString());
            // The member is still the same object under its id, so the refused command left the
            // document unchanged.
            Assert.Same(member, doc.GetElement(member.Id));
        }
    }
}
