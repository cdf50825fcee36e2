using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncUtils;
using ZenveFen.CncUtils.ScottsdaleCnc;
using ZenveFen.CncUtils.WallPlusExport;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms;
using static ZenveFen.Tests.CncUtils.StandInCncFrame;

namespace ZenveFen.Tests.CncUtils
{
    /// <summary>
    /// The CNC export of a frame as CncExporter runs it: the members found with their connections,
    /// their operations placed where the others meet them, and the machine's file written.
    /// </summary>
    public class CncExporterTests
    {
        [Fact]
        public void ExportWall_ToHowick_WritesThePlatesAndStudsWithADimpleWhereTheyMeet()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var frame = new TotalFrame();
            var plates = new BottomProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            plates.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(Member(document, Section(document, "C89", 0.95, "Bottom Plate"), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate")));
            frame.BottomLeftProfileSegmentGroup.Segments.Add(plates);
            var studs = new VerticalFrameSegment(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 2400 * Mm)));
            FamilySymbol stud = Section(document, "C89S", 0.95, "Stud");
            foreach (var (x, mark) in new[] { (500.0, "S1"), (2500.0, "S2") })
            {
                studs.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(Member(document, stud, new XYZ(x, 0, 0), new XYZ(x, 0, 2400), mark, "Stud")));
            }
            frame.VerticalSegmentGroups = new List<VerticalFrameSegmentGroup> { new VerticalFrameSegmentGroup { Segments = new List<VerticalFrameSegment> { studs } } };
            string folder = NewExportFolder();

            Assert.True(Exporter(document, folder).ExportWall(wall, frame, Config(CncType.Howick), CncType.Howick));

            string[] files = Directory.GetFiles(folder, "*.csv", SearchOption.AllDirectories).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "UNIT,MILLIMETRE", "PROFILE,DEFAULT_PROFILE", "FRAMESET,W1,P-7", "COMPONENT,P1,NORMAL,1,3000.00,DIMPLE,500.00,DIMPLE,2500.00" }, File.ReadAllLines(files[0]));
            Assert.Equal(new[] { "COMPONENT,S1,INVERTED,1,2400.00,DIMPLE,0.00", "COMPONENT,S2,INVERTED,1,2400.00,DIMPLE,0.00" }, File.ReadAllLines(files[1]).Skip(3));
        }

        /// <summary>A member whose type tells no use (its Usage blank) is neither plate nor stud: the wall is exported without it.</summary>
        [Fact]
        public void ExportWall_WithAMemberOfNoUsage_WritesThePlatesAndStuds()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var frame = new TotalFrame();
            var plates = new BottomProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            plates.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(Member(document, Section(document, "C89", 0.95, "Bottom Plate"), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate")));
            plates.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(Member(document, Section(document, "C89N", 0.95), new XYZ(0, 0, 1200), new XYZ(3000, 0, 1200), "N1", "Nogging")));
            frame.BottomLeftProfileSegmentGroup.Segments.Add(plates);
            string folder = NewExportFolder();

            Assert.True(Exporter(document, folder).ExportWall(wall, frame, Config(CncType.Howick), CncType.Howick));

            Assert.Equal("COMPONENT,P1,NORMAL,1,3000.00", File.ReadAllLines(Directory.GetFiles(folder, "*.csv", SearchOption.AllDirectories).Single()).Last());
        }

        /// <summary>A plate with a cut angle needs the blind fixing command; a configuration without it fails the wall, which is not reported as exported.</summary>
        [Fact]
        public void ExportWall_ToHowick_WhenAMemberCannotBeWritten_ReturnsFalse()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var frame = new TotalFrame();
            var plates = new BottomProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            FamilyInstance plate = Member(document, Section(document, "C89", 0.95, "Bottom Plate"), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate");
            plate.AddParameter(new Parameter("Cut Angle_ST", StorageType.Double, 0.5));
            plates.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(plate));
            frame.BottomLeftProfileSegmentGroup.Segments.Add(plates);

            Assert.False(Exporter(document, NewExportFolder()).ExportWall(wall, frame, Config(CncType.Howick), CncType.Howick));
        }

        /// <summary>A log wall whose sort mark holds a slash names a logs file in a folder that does not exist: the wall is not reported as exported.</summary>
        [Fact]
        public void ExportLogWall_WhenTheLogsFileCannotBeWritten_ReturnsFalse()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W/1");
            var frame = new TotalFrame();
            var logs = new BottomProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            FamilyInstance log = Member(document, Section(document, "Log", 0, "Log"), XYZ.Zero, new XYZ(3000, 0, 0), "L1", "Log");
            log.AddParameter(new Parameter("FM HostMemberSortMark", StorageType.String, "W/1"));
            logs.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(log));
            frame.BottomLeftProfileSegmentGroup.Segments.Add(logs);
            List<string> exportedFiles = null;

            Assert.False(Exporter(document, NewExportFolder()).ExportLogWall(wall, frame, Config(CncType.Generic), ref exportedFiles));
        }

        /// <summary>A machine without an exporter of its own takes the general file: a line a member with its length and operations.</summary>
        [Fact]
        public void ExportTruss_ToAGenericMachine_WritesAMemberALineWithItsLengthAndOperations()
        {
            Document document = Project("P-7");
            Truss truss = Truss(document, Section(document, "C89", 0.95), out _);
            string folder = NewExportFolder();

            Exporter(document, folder).ExportTruss(truss, Config(CncType.Generic), CncType.Generic);

            Assert.Equal(new[] { "B1,3000,DIMPLE,1500", "W1,1000,DIMPLE,0" },
                Directory.GetFiles(folder, "*.txt", SearchOption.AllDirectories).OrderBy(x => x).SelectMany(File.ReadAllLines));
        }

        /// <summary>In CSV format the chords and the webs go into one file, the truss's.</summary>
        [Fact]
        public void ExportTruss_ToAGenericMachineAsCsv_WritesTheChordsAndWebsIntoOneFile()
        {
            Document document = Project("P-7");
            Truss truss = Truss(document, Section(document, "C89", 0.95), out _);
            string folder = NewExportFolder();
            CncConfig config = Config(CncType.Generic);
            config.ExportFileFormat = CncExportFileFormat.Csv;

            Exporter(document, folder).ExportTruss(truss, config, CncType.Generic);

            Assert.Equal(new[] { "B1,3000,DIMPLE,1500", "W1,1000,DIMPLE,0" },
                File.ReadAllLines(Directory.GetFiles(folder, "*.csv", SearchOption.AllDirectories).Single()));
        }

        /// <summary>HowickV2 writes each member's truss coordinates (start X,Y, end X,Y) after its section and grade, before its operations.</summary>
        [Fact]
        public void ExportTruss_ToHowickV2_WritesEachMembersCoordinatesBeforeItsOperations()
        {
            Document document = Project("P-7");
            Truss truss = Truss(document, Section(document, "C89", 0.95), out _);
            string folder = NewExportFolder();

            Assert.True(Exporter(document, folder).ExportTruss(truss, Config(CncType.HowickV2), CncType.HowickV2));

            Assert.Equal(new[]
            {
                "COMPONENT,B1,NORMAL,1,3000.00,C,89.00,41.00,0.95,none,0.00,0.00,3000.00,0.00,DIMPLE,1500.00",
                "COMPONENT,W1,INVERTED,1,1000.00,C,89.00,41.00,0.95,none,1500.00,0.00,1500.00,1000.00,DIMPLE,0.00",
            }, Directory.GetFiles(folder, "*.csv", SearchOption.AllDirectories).OrderBy(x => x).SelectMany(File.ReadAllLines).Where(x => x.StartsWith("COMPONENT")));
        }

        /// <summary>CncUtils names the folder and files of its export by the texts of its own table, where the CNC Exporter (CncWood) is not loaded.</summary>
        [Fact]
        public void ExportTruss_ToHowickV2_WithoutTheCncExporter_NamesTheFolderAndFilesByTheirTexts()
        {
            AppDomain domain = AppDomain.CreateDomain("CncUtils alone", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(ExportT1ToHowickV2);
            string files = (string)domain.GetData("files");
            AppDomain.Unload(domain);

            Assert.Matches(@"^Project1_Truss Chords_\d+[/\\]Truss_T1_Chords-0\.95\.csv;Project1_Truss Chords_\d+[/\\]Truss_T1_Webs-0\.95\.csv$", files);
        }

        private static void ExportT1ToHowickV2()
        {
            Document document = Project("P-7");
            string folder = NewExportFolder();
            Exporter(document, folder).ExportTruss(Truss(document, Section(document, "C89", 0.95), out _), Config(CncType.HowickV2), CncType.HowickV2);
            AppDomain.CurrentDomain.SetData("files", string.Join(";", Directory.GetFiles(folder, "*.csv", SearchOption.AllDirectories).Select(x => x.Substring(folder.Length + 1)).OrderBy(x => x)));
        }

        [Fact]
        public void ScottsdaleExportTruss_WritesEachMemberWithItsCornersAndTheOperationsThatCarryACode()
        {
            Document document = Project("P-7");
            Truss truss = Truss(document, Section(document, "C89", 0.95), out FamilyInstance chord);
            chord.AddParameter(new Parameter("CNC Command", StorageType.String, "SERVICE"));
            string folder = NewExportFolder();
            string file = Path.Combine(folder, "T1.txt");

            bool exported = new ScottsdaleCncExporter(truss, Config(CncType.Harvey_2x8_2x12), Exporter(document, folder)).ExportTruss(file);

            Assert.True(exported);
            Assert.Equal(new[]
            {
                "mm", "10.2", "T1", "1",
                "B1", "Chord", "\t0.000", "\t0.000", "\t3000.000", "\t0.000", "\t3000.000", "\t0.000", "\t0.000", "\t0.000",
                "T1", "W1", "Web", "\t1520.500", "\t0.000", "\t1520.500", "\t1000.000", "\t1479.500", "\t1000.000", "\t1479.500", "\t0.000",
                "T1", "W1", "SERVICE", "\t1520.500", "\t0.000",
            }, File.ReadAllLines(file));
        }

        /// <summary>A face-based element hosted on a chord brings its code there; it trims no member, having no line.</summary>
        [Fact]
        public void ExportTruss_ToScottsdale_WritesTheOperationOfAnElementHostedOnAChord()
        {
            Document document = Project("P-7");
            Truss truss = Truss(document, Section(document, "C89", 0.95), out FamilyInstance chord);
            Family family = new Family { Name = "Service" };
            document.AddElement(family);
            FamilySymbol hole = new FamilySymbol(family) { Name = "Hole" };
            hole.AddParameter(new Parameter("CNC Command", StorageType.String, "SERVICE"));
            document.AddElement(hole);
            FramingExtensions4D.FramingElementJobsTests.InTransaction(document, () =>
            {
                document.Create.NewFamilyInstance(new XYZ(700 * Mm, 0, 0), hole, chord, null, StructuralType.NonStructural).HostFace = new Reference(chord);
                return Result.Succeeded;
            });
            string folder = NewExportFolder();

            Assert.True(Exporter(document, folder).ExportTruss(truss, Config(CncType.Harvey_2x8_2x12), CncType.Harvey_2x8_2x12));

            Assert.Equal(new[] { "T1", "B1", "SERVICE", "\t700.000", "\t0.000", "T1", "W1", "Web" },
                File.ReadAllLines(Directory.GetFiles(folder, "*.txt", SearchOption.AllDirectories).Single()).Skip(14).Take(8));
        }

        /// <summary>
        /// In one file the logs are sorted shortest first and packed longest first into 6000 mm
        /// logs (5 mm saw cuts); each line holds a stock length's logs in sorted order and what is
        /// left of it. The file is named by the export folder and the text of its logs' key.
        /// </summary>
        [Fact]
        public void ExportDataByWall_PacksTheLogsIntoStockLengths_ALineAStockLengthWithWhatIsLeftOfIt()
        {
            var exportedFiles = new List<string>();

            ExportLogs(new[] { 2500.0, 2000, 3000, 1400 }, ref exportedFiles);

            Assert.EndsWith("_Logs.txt", exportedFiles.Single());
            Assert.Equal(new[]
            {
                "C1,L4,DRILL,100,C1,L2,DRILL,100,2590;;;;;;",
                "C1,L1,DRILL,100,C1,L3,DRILL,100,490;;;;;;",
            }, File.ReadAllLines(exportedFiles.Single()));
        }

        [Fact]
        public void ExportDataByWall_OfALogLongerThanTheStockLength_WritesNoLogsFile()
        {
            var exportedFiles = new List<string>();

            ExportLogs(new[] { 2500.0, 6500 }, ref exportedFiles);

            Assert.Empty(exportedFiles);
        }

        /// <summary>Two logs with a V cut at their ends packed on one stock length: the line holds both, one moved to the end.</summary>
        [Fact]
        public void ExportDataByWall_OfTwoLogsCutAtTheirEndsOnOneStockLength_WritesBothLogs()
        {
            var exportedFiles = new List<string>();

            ExportLogs(new[] { 2500.0, 2000 }, ref exportedFiles, "V");

            Assert.Equal(new[] { "C1,L1,V,2500,C1,L2,V,2000,1490;;;;;;" }, File.ReadAllLines(exportedFiles.Single()));
        }

        /// <summary>
        /// A file a wall: the first wall's logs file can't be written (its sort mark holds a slash,
        /// naming a folder that does not exist), which stops the export as a failed packing does,
        /// so no file is listed as exported.
        /// </summary>
        [Fact]
        public void ExportDataByWall_WhenAWallsLogsFileCannotBeWritten_ListsNoFile()
        {
            var exportedFiles = new List<string>();

            ExportLogs(new[] { 2500.0, 2000 }, ref exportedFiles, null, "W/1", "W2");

            Assert.Empty(exportedFiles);
        }

        /// <summary>
        /// A wall's logs of the lengths (mm), each drilled 100 mm from its start (or given the end
        /// cut at its end), exported to one file packed; with walls named, each of them with those
        /// logs, exported to a file a wall.
        /// </summary>
        private static void ExportLogs(double[] lengths, ref List<string> exportedFiles, string endCut = null, params string[] walls)
        {
            bool singleFile = walls.Length == 0;
            Document document = Project("P-7");
            FamilySymbol log = Section(document, "Log", 0);
            string folder = NewExportFolder();
            CncExporter exporter = Exporter(document, folder);
            foreach (string sortMark in singleFile ? new[] { "W1" } : walls)
            {
                var frame = new CNCWallFrame(Wall(document, sortMark)) { _docHolder = exporter._docHolder };
                for (int i = 0; i < lengths.Length; i++)
                {
                    FamilyInstance member = Member(document, log, new XYZ(0, 0, 200 * i), new XYZ(lengths[i], 0, 200 * i), "L" + (i + 1), "Log");
                    foreach (var (name, value) in new[] { ("Priority", "1"), ("Crown", "1"), ("Number in Crown", (i + 1).ToString()), ("Crown Name", "C1"), ("FM HostMemberSortMark", sortMark) })
                    {
                        member.AddParameter(new Parameter(name, StorageType.String, value));
                    }
                    var cncLog = new CNCElement(member, member.GetLocationCurveCurve());
                    cncLog.ConnectedElements.Add(new CNCElement { PointOfInstance = new XYZ((endCut == null ? 100 : lengths[i]) * Mm, 0, 200 * i), ExternalCommandCode = endCut ?? "DRILL" });
                    frame.AddCalculatedMember(CNCElementType.Log, cncLog);
                }
                frame.CollectTrussFramingElementCommands(frame.Logs, DisplayUnitType.DUT_MILLIMETERS, CNCElementType.Log);
                exporter.WallsForExport.Add(frame);
            }
            Assert.True(exporter.CheckLogsForSortByWallsParametersAndSort(singleFile));
            exporter.ExportDataByWall(new CNCExportSettings { SingleFile = singleFile, OptimiseAndGroup = true, LogLenght = 6000 * Mm, SawBladeWidth = 5 * Mm }, ref exportedFiles);
        }

        private static Truss Truss(Document document, FamilySymbol section, out FamilyInstance chord)
        {
            Truss truss = new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            truss.AddParameter(new Parameter("FM SortMark", StorageType.String, "T1"));
            document.AddElement(truss);
            chord = Member(document, section, XYZ.Zero, new XYZ(3000, 0, 0), "B1", "Bottom Chord");
            FamilyInstance web = Member(document, section, new XYZ(1500, 0, 0), new XYZ(1500, 0, 1000), "W1", "Web");
            foreach (FamilyInstance member in new[] { chord, web })
            {
                member.AddParameter(new Parameter("FM HostMemberSortMark", StorageType.String, "T1"));
            }
            truss.AddMember(chord.Id, TrussMemberType.BottomChord);
            truss.AddMember(web.Id, TrussMemberType.Web);
            return truss;
        }

        private static CncConfig Config(CncType cncType)
        {
            var config = new CncConfig { CNC_Type = cncType, ExportFileFormat = CncExportFileFormat.csvAsciiCrLfSingleFile };
            config.CncCommands.Add(new CncCommandInfo(CncCommand.DimpleOrIndentOrHoleXy, "DIMPLE", 0, 0, 0));
            return config;
        }

        private static CncExporter Exporter(Document document, string folder)
        {
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            return new CncExporter(uiApp, customExportPath: folder);
        }
    }
}
