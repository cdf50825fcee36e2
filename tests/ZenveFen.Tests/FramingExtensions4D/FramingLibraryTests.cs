/*
 * Checks that when a document has no framing types, answering Yes to the load prompt brings the
 * library's timber families into the document. The test first sets the shared global state that
 * the framing tool reads: the wall type, the library path, the transaction, the document and a
 * cleared beam cache. It then starts a WinForms timer that looks through the open forms for a Yes
 * button and clicks it while the check below waits for an answer. After rolling back the
 * transaction, it checks the returned flag, the usage of each loaded type and the height of one
 * type.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>The framing library beside the add-in, whose families a job loads when the document has no framing types.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FramingLibraryTests
    {
        [Fact]
        public void WithNoFramingTypes_TheUserLoadsTheLibrarysTimberTypes_AndTheJobGoesOn()
        {
            var doc = new Document();
            new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            // As FramingCore sets the tool up for the document.
            GLOBAL_STATE.WPT = WallPlusType.Wood;
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.LibraryPathFull",
                LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Framing Library"), false));
            GlobalTransaction.Transaction = new Transaction(doc, "Frame");
            GLOBAL_SETTINGS.DocumentStatic = doc;
            GLOBAL_SETTINGS.GlobalBeamsCache = null;
            // The Tick handler runs on this thread's message loop, which a shown dialog keeps
            // pumping. The click therefore lands while IsAnyBeamPresentIfNoPromptToLoad waits. The
            // timer polls every 50 ms.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Ampersands are stripped because a mnemonic label such as "&Yes" keeps one in
                // Text. The first matching Button on any open form is taken.
                Button yes = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                // Until the prompt is open, no Yes button exists, so the tick does nothing and the
                // timer keeps polling.
                if (yes == null) return;
                // The timer is stopped before the click so that a later tick cannot press a second
                // Yes.
                timer.Stop();
                yes.PerformClick();
            };
            timer.Start();

            bool present = GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(doc);

            GlobalTransaction.Transaction.RollBack();
            Assert.True(present);
            var types = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            // Four types are expected: two classed as plates and two as studs by
            // BeamCreator.GetBeamUsage. Sorting makes the check independent of load order.
            Assert.Equal(new[] { "Plate", "Plate", "Stud", "Stud" }, types.Select(BeamCreator.GetBeamUsage).OrderBy(x => x));
            // 145 mm divided by 304.8 mm per foot gives about 0.47572 feet, Revit's internal
            // length unit. The values are compared to 9 places.
            Assert.Equal(145 / 304.8, types.Single(x => x.Name == "45x145 Stud").LookupParameter("h").AsDouble(), 9);
        }
    }
}
