using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;
using ZenveFen.CncWood.BuisnessLogic.Export;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Tests.FramingExtensions4D;
using ZenveFen.Tests.Utilities;
using static ZenveFen.Tests.CncWood.CncExportJobTests;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The panel exports as Core runs them for the saw whose menu offers them (the Hundegger panel
    /// machine) once the licence is granted and the configuration chosen, on a stand-in project,
    /// reading the written file back.
    /// </summary>
    public class CncScheduleAndPanelExportTests : CncExportTestBase
    {
        /// <summary>
        /// The project with a wall (10 ft long, 8 ft high, of one 0.5 ft structure layer, configured as the
        /// tool's defaults give) made into a part sort-marked P1.
        /// </summary>
        private Document ProjectWithWallPart(out Wall wall, out Part part)
        {
            Document document = Project(_projectFolder);
            var type = new WallType();
            // The single structure layer, 0.5 ft thick, gives the 152.4 mm thickness expected in
            // WallPanel (0.5 × 304.8).
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }, 0, 0));
            document.AddElement(type);
            // The persisted host attributes and layer info give the layer the tool's default
            // configuration, which the export reads.
            new HostObjectAttrbutesAndLayerInfo(type).PersistOn(type);
            // The 10 ft curve and 8 ft height become the 3048 mm by 2438.4 mm outline expected in
            // WallPanel.
            wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.5, Height = 8 };
            wall.ChangeTypeId(type.Id);
            document.AddElement(wall);
            var hostIds = new List<ElementId> { wall.Id };
            FramingElementJobsTests.InTransaction(document, () => { PartUtils.CreateParts(document, hostIds); return Result.Succeeded; });
            // Single throws unless exactly one part exists, which holds because the wall has one
            // layer.
            part = new FilteredElementCollector(document).OfClass(typeof(Part)).Cast<Part>().Single();
            // This sort mark is the panel name read back from the file.
            part.AddParameter(new Parameter("FM SortMark", StorageType.String, "P1"));
            return document;
        }

        /// <summary>
        /// Core's work for the panel machine's export of parts (FramePartsCncExporterByConfigInParts.Export, one
        /// configuration chosen for all): its steps, but the choice and the reports on members, which are WPF.
        /// </summary>
        private static Result ExportParts<T>(DocumentContainer docH, HostType hostType)
        {
            CoreSawType = CncType.Hundegger_BVX2_Paneling;
            GLOBAL_STATE.InitFrameHostType(hostType);
            var exporter = new FramePartsCncExporterByConfigInParts<T>(docH, hostType, false);
            // If a step is renamed, GetMethod returns null and Invoke then throws a
            // NullReferenceException.
            object Step(string name, params object[] args) =>
                typeof(FramePartsCncExporterByConfigInParts<T>).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, args);
            List<CncFrame> frames = CncFrameUtils.CreateFrameFactory<T>(docH, hostType)
                .CreateCncFrameStructure(docH, CncFrameUtils.CreateFrameDataProvider<T>(docH, hostType, true, false).Provide(docH));
            frames = (List<CncFrame>)Step("FilterOutFrameLayers", frames);
            // ViewModelResult.Ok takes the place of the result of the WPF choice of configuration.
            // The collected configurations then feed GenerateMainFrameAnalyzerConfiguration.
            frames = (List<CncFrame>)Step("GenerateMainFrameAnalyzerConfiguration", Step("CollectConfigsForFramesParts", ViewModelResult.Ok, frames));
            // The ordered hosts are analyzed into parsed hosts, which the machine format then
            // writes.
            var parsed = (List<IParsedHost>)Step("AnalyzeFrames", Step("OrderFrameHost", frames));
            // Because of &&, PersistData runs only when formatting succeeded. Either step
            // returning false gives Cancelled, which the held-open file test relies on.
            return exporter.CncFormat.FormatDataForPersistance(parsed) && exporter.CncFormat.PersistData() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>The panels of the one BVX file written: the name, the length and height of the outline and the thickness (mm).</summary>
        private object[][] BvxPanels()
        {
            // Single throws unless exactly one .bvn file lies anywhere under the project folder.
            string file = Directory.GetFiles(_projectFolder, "*.bvn", SearchOption.AllDirectories).Single();
            // For an outline with a corner at the origin, the largest X and Y are its length and
            // height, e.g. 3048 and 2438.4 for the wall.
            return XDocument.Load(file).Descendants("PolygonalPart").Select(p => new object[]
            {
                (string)p.Attribute("Name"), p.Element("Outline").Elements().Max(e => (double)e.Attribute("X")), p.Element("Outline").Elements().Max(e => (double)e.Attribute("Y")), (double)p.Attribute("Thickness")
            }).ToArray();
        }

        /// <summary>
        /// Sizes in mm: 10 ft = 3048, 8 ft = 2438.4, 0.5 ft = 152.4.
        /// </summary>
        private static readonly object[][] WallPanel = { new object[] { "P1", 3048.0, 2438.4, 152.4 } };

        [Fact]
        public void ExportSchedulePanels_WritesTheScheduledPartsToTheBvxFile()
        {
            Document document = ProjectWithWallPart(out _, out _);
            // The schedule export works on a View, so the schedule is added and made the active
            // view before the project is opened.
            var schedule = new ViewSchedule();
            document.AddElement(schedule);
            document.ActiveView = schedule;
            var docH = new DocumentContainer(Open(document));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<View>(docH, HostType.ScheduleAsWallPanel, CncType.Hundegger_BVX2_Paneling));

            Assert.Equal(Result.Succeeded, result);
            // xUnit compares the nested arrays element by element, so the order and type of each
            // value matter.
            Assert.Equal(WallPanel, BvxPanels());
        }

        [Fact]
        public void ExportCltPanel_WritesThePickedPartToTheBvxFile()
        {
            Document document = ProjectWithWallPart(out _, out Part part);
            UIApplication uiApp = Open(document);
            // The picked part is the only input of the CltPanel export of elements.
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(part));

            Result result = WithTheListOfExportedFilesClosed(() => ExportParts<Element>(new DocumentContainer(uiApp), HostType.CltPanel));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(WallPanel, BvxPanels());
        }

        [Fact]
        public void ExportHostCltPanels_WritesThePartOfTheSelectedWallToTheBvxFile()
        {
            Document document = ProjectWithWallPart(out Wall wall, out _);

            // Only the wall is selected; its part is reached through the wall.
            Result result = WithTheListOfExportedFilesClosed(() => ExportParts<WallAndFrames>(new DocumentContainer(OpenWithSelected(document, wall)), HostType.HostCltPanel));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(WallPanel, BvxPanels());
        }

        [Fact]
        public void ExportHostSheetingPanels_WritesTheSheathingPartOfTheSelectedWallToTheBvxFile()
        {
            Document document = Project(_projectFolder);
            // The extra substrate layer, 0.05 ft thick, is the sheathing whose part should be
            // exported.
            Wall wall = FramedWall.Create(document, out _, out _, out _, new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId));
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            FramingElementJobsTests.InTransaction(document, () => { PartUtils.CreateParts(document, new List<ElementId> { wall.Id }); return Result.Succeeded; });
            // Every part is marked S1, yet one panel is expected, so the sheeting export leaves
            // the frame parts out.
            foreach (Part part in new FilteredElementCollector(document).OfClass(typeof(Part)))
                part.AddParameter(new Parameter("FM SortMark", StorageType.String, "S1"));

            Result result = WithTheListOfExportedFilesClosed(() => ExportParts<WallAndFrames>(new DocumentContainer(OpenWithSelected(document, wall)), HostType.HostSheetingPanel));

            Assert.Equal(Result.Succeeded, result);
            // 0.05 ft × 304.8 = 15.24 mm thick.
            Assert.Equal(new[] { new object[] { "S1", 3048.0, 2438.4, 15.24 } }, BvxPanels());
        }

        // The sheathing parts of two selected walls exported again while a file of the first export is held open by a reader
        // that lets none write: the writing fails, where the other file was listed and the export reported as written.
        [Fact]
        public void ExportHostSheetingPanels_IntoAFileHeldOpen_IsNotReportedAsWritten()
        {
            Document document = Project(_projectFolder);
            Wall first = WupFileTests.SheathedWall(document), second = WupFileTests.SheathedWall(document);
            Result Export() => WithTheListOfExportedFilesClosed(() => ExportParts<WallAndFrames>(new DocumentContainer(OpenWithSelected(document, first, second)), HostType.HostSheetingPanel));
            Assert.Equal(Result.Succeeded, Export());
            string[] files = Directory.GetFiles(_projectFolder, "*.bvn", SearchOption.AllDirectories);
            // One file per sheathed wall.
            Assert.Equal(2, files.Length);

            // FileShare.Read lets others only read the file, so the export's write to it fails.
            // The stream is closed once the assert has run.
            using (new FileStream(files[0], FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(Result.Cancelled, Export());
        }
    }
}
