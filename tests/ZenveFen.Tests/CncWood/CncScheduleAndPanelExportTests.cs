using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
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

        /// <summary>The project opened with a schedule as its active view (a schedule lists what the project holds).</summary>
        private static DocumentContainer OpenOnSchedule(Document document)
        {
            var schedule = new ViewSchedule();
            document.AddElement(schedule);
            document.ActiveView = schedule;
            return new DocumentContainer(Open(document));
        }

        [Fact]
        public void ExportScheduleBeams_WritesTheScheduledBeamsToTheBtlxFile()
        {
            Document document = Project(_projectFolder);
            FamilySymbol timber = FramingType(document, 45, 145);
            foreach (double y in new[] { 0.0, 2.0 })
                Member(document, timber, new XYZ(0, y, 0), new XYZ(10, y, 0)).StructuralMaterialType = StructuralMaterialType.Wood;
            DocumentContainer docH = OpenOnSchedule(document);

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<View>(docH, HostType.ScheduleAsWallFrame, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            string file = Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories).Single();
            var parts = XDocument.Load(file).Descendants(XName.Get("Part", "http://www.design2machine.com")).ToList();
            Assert.Equal(2, parts.Count);
            Assert.All(parts, p => Assert.Equal("3048", (string)p.Attribute("Length")));
        }
    }
}
