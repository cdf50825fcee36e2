using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Tests.FramingExtensions4D;
using ZenveFen.Tests.Utilities;
using static ZenveFen.Tests.CncWood.CncExportJobTests;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The schedule and panel exports as Core runs them once the licence is granted and the
    /// configuration chosen, on a stand-in project, reading the written file back.
    /// </summary>
    public class CncScheduleAndPanelExportTests : AppDataTestBase, IDisposable
    {
        private readonly string _projectFolder = Path.Combine(Path.GetTempPath(), "ZenveFenCncSchedule_" + Guid.NewGuid().ToString("N"));
        private readonly object _sawBefore = CoreSawType;

        public new void Dispose()
        {
            CoreSawType = _sawBefore;
            if (Directory.Exists(_projectFolder)) Directory.Delete(_projectFolder, true);
            base.Dispose();
        }

        /// <summary>The project with a framed wall (10 ft long, 8 ft high, one 0.5 ft layer) made into parts.</summary>
        private Document ProjectWithWallParts()
        {
            Document document = Project(_projectFolder);
            Wall wall = FramedWall.Create(document, out _, out _, out _);
            PartUtils.CreateParts(document, new List<ElementId> { wall.Id });
            return document;
        }

        /// <summary>The one BTLx file written: its parts' length, height and width (mm).</summary>
        private string[][] BtlxParts()
        {
            string file = Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories).Single();
            return XDocument.Load(file).Descendants(XName.Get("Part", "http://www.design2machine.com"))
                .Select(p => new[] { "Length", "Height", "Width" }.Select(a => (string)p.Attribute(a)).ToArray()).ToArray();
        }

        [Fact]
        public void ExportSchedulePanels_WritesTheScheduledPartsToTheBtlxFile_NotTheMembers()
        {
            Document document = ProjectWithWallParts();
            var schedule = new ViewSchedule();
            document.AddElement(schedule);
            document.ActiveView = schedule;
            var docH = new DocumentContainer(Open(document));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<View>(docH, HostType.ScheduleAsWallPanel, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { new[] { "3048", "2438.4", "152.4" } }, BtlxParts());
        }

        [Fact]
        public void ExportCltPanel_WritesThePickedPartToTheBtlxFile()
        {
            Document document = ProjectWithWallParts();
            UIApplication uiApp = Open(document);
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(new FilteredElementCollector(document).OfClass(typeof(Part)).First()));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Element>(new DocumentContainer(uiApp), HostType.CltPanel, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { new[] { "3048", "2438.4", "152.4" } }, BtlxParts());
        }
    }
}
