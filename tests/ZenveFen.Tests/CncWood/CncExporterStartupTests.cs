using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncWood.Applications;
using ZenveFen.CncWood.Commands;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The CNC Exporter's start: its drop-down of the commands that its saw serves; a command from the
    /// ribbon is refused by the licence check.
    /// </summary>
    public class CncExporterStartupTests
    {
        [Fact]
        public void OnStartup_BuildsTheCncExporterDropDown_WithTheCommandsOfItsSaw()
        {
            var application = new UIControlledApplication(new ControlledApplication());

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            PulldownButton exporter = application.GetRibbonTabNames().SelectMany(application.GetRibbonPanels)
                .SelectMany(p => p.GetItems()).OfType<PulldownButton>().Single();
            Assert.Equal("CNC Exporter", exporter.ItemText);
            Assert.Equal(new[] { typeof(cConfigureConfigurationPaths), typeof(cConfigureExportParameters), typeof(cEHelp) }.Select(t => t.FullName),
                exporter.GetItems().Select(b => b.ClassName));
        }

        [Fact]
        public void CommandFromTheRibbon_IsRefusedByTheLicenceCheck()
        {
            var doc = new Document();
            FamilyInstance member = Member(doc, FramingType(doc, 45, 145), XYZ.Zero, new XYZ(10, 0, 0));
            UIApplication uiApp = OpenWithSelected(doc, member);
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
                Console.SetOut(console);
            }

            Assert.Contains("No licence was granted", shown.ToString());
            Assert.Same(member, doc.GetElement(member.Id));
        }
    }
}
