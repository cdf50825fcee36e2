/*
 * Runs each framing tool's IExternalApplication startup against a fresh UI application. It then
 * checks the ribbon panel, the command classes behind the panel's pulldown buttons, the two
 * registered updaters and the add-in id kept in global state. A second test starts the wall tool
 * and opens a document with one selected framing member. It runs a split command as the ribbon
 * would, capturing console output to see the licence refusal, the Cancelled result and the
 * untouched member.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing tools' start: each builds its panel with a button for each job and registers the
    /// framing updaters; a command from the ribbon is refused by the licence check.
    /// </summary>
    public class FramingStartupTests
    {
        [Theory]
        [InlineData(typeof(WallFramingStartup), "Wall Framing")]
        [InlineData(typeof(FloorFramingStartup), "Floor Framing")]
        [InlineData(typeof(RoofFramingStartup), "Roof Framing")]
        public void OnStartup_BuildsTheToolsPanel_AndRegistersTheFramingUpdaters(Type tool, string panelName)
        {
            // The add-in id is taken from the tool type's GUID, so each tool registers its
            // updaters under its own id.
            var application = new UIControlledApplication(new ControlledApplication()) { ActiveAddInId = new AddInId(tool.GUID) };

            // Activator needs the tool's parameterless constructor. The ribbon is inspected only
            // after OnStartup reports Succeeded.
            Assert.Equal(Result.Succeeded, ((IExternalApplication)Activator.CreateInstance(tool)).OnStartup(application));

            // Exactly one panel with this name must exist under the "ZenveFen" tab; none or two
            // fail here.
            RibbonPanel panel = Assert.Single(application.GetRibbonPanels("ZenveFen"), p => p.Name == panelName);
            // Every panel item is cast to PulldownButton, so any other kind of item on the panel
            // throws here. Class names come from the buttons inside each pulldown.
            var classes = panel.GetItems().Cast<PulldownButton>().SelectMany(p => p.GetItems()).Select(b => b.ClassName).ToList();
            // Distinct counts a command class once even when two buttons run it.
            Assert.Equal(79, classes.Distinct().Count());
            Assert.Contains(typeof(ZenveFen.Revit.FramingExtensions4D.Commands.Frame.cFrameLayers).FullName, classes);
            // The check relies on a new updater built with the same add-in id yielding the id that
            // the startup registered.
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(new FrameCopyTriggerUpdater(application.ActiveAddInId).GetUpdaterId()));
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(new SmartAssembliesModifiedUpdater(application.ActiveAddInId).GetUpdaterId()));
            // Same compares references, so the startup must keep the very AddInId object it was
            // given.
            Assert.Same(application.ActiveAddInId, GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.CurrentAddInId);
        }

        [Fact]
        public void CommandFromTheRibbon_IsRefusedByTheLicenceCheck()
        {
            // The wall tool's startup runs first so the command executes with the tool already set
            // up.
            new WallFramingStartup().OnStartup(new UIControlledApplication(new ControlledApplication()));
            var doc = new Document();
            FamilyInstance member = StandInFraming.Member(doc, StandInFraming.FramingType(doc, 45, 145), XYZ.Zero, new XYZ(10, 0, 0));
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, member);
            // The console writer is saved so that the finally block can restore it, even if
            // Execute throws.
            TextWriter console = Console.Out;
            var shown = new StringWriter();
            Console.SetOut(shown);
            Result result;
            try
            {
                string message = string.Empty;
                result = new ZenveFen.Revit.FramingExtensions4D.Commands.Split.cDeleteTopBottomPlateSplits().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("No licence was granted", shown.ToString());
            Assert.Equal(Result.Cancelled, result);
            // The member still resolves to the same object, so the refused command left the
            // document as it was.
            Assert.Same(member, doc.GetElement(member.Id));
        }
    }
}
