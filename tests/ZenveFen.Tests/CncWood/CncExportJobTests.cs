using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CncWood.Applications;
using ZenveFen.CncWood.BuisnessLogic.Export;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Export;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Tests.FramingExtensions4D;
using ZenveFen.Tests.Utilities;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>An export into a project folder of the test's own; the saw (Core.SawType) and the frame host type are put back as they were found.</summary>
    public abstract class CncExportTestBase : AppDataTestBase, IDisposable
    {
        protected readonly string _projectFolder = Path.Combine(Path.GetTempPath(), "ZenveFenCncExport_" + Guid.NewGuid().ToString("N"));
        private readonly object _sawBefore = CoreSawType;
        private readonly FrameHostType _hostTypeBefore = GLOBAL_STATE.FRAME_HOST_TYPE;

        internal static object CoreSawType
        {
            get => typeof(StartUp).Assembly.GetType("ZenveFen.CncWood.Core").GetField("SawType").GetValue(null);
            set => typeof(StartUp).Assembly.GetType("ZenveFen.CncWood.Core").GetField("SawType").SetValue(null, value);
        }

        public new void Dispose()
        {
            CoreSawType = _sawBefore;
            GLOBAL_STATE.FRAME_HOST_TYPE = _hostTypeBefore;
            if (Directory.Exists(_projectFolder)) Directory.Delete(_projectFolder, true);
            base.Dispose();
        }
    }

    /// <summary>
    /// The CNC export jobs as Core runs them once the licence is granted and the export configuration
    /// is chosen (the choosing dialog is WPF, and so is the configuration's export folder setting: the
    /// files go to the project's folder), on a stand-in project, reading the written file back.
    /// </summary>
    public class CncExportJobTests : CncExportTestBase
    {

        /// <summary>A project with its name and number, saved in the folder (never saved without one).</summary>
        internal static Document Project(string folder)
        {
            var document = new Document("House");
            document.ProjectInformation.AddParameter(new Parameter((BuiltInParameter)(-1006317), "Project Name", StorageType.String, "House"));
            document.ProjectInformation.AddParameter(new Parameter((BuiltInParameter)(-1006316), "Project Number", StorageType.String, "P-7"));
            if (folder != null)
            {
                Directory.CreateDirectory(folder);
                document.PathName = Path.Combine(folder, "House.rvt");
            }
            return document;
        }

        /// <summary>A project with its name and number, saved in its folder (or never saved), the user picking the element that pick adds.</summary>
        private DocumentContainer Project(bool saved, Func<Document, Element> pick)
        {
            Document document = Project(saved ? _projectFolder : null);
            UIApplication uiApp = Open(document);
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(pick(document)));
            return new DocumentContainer(uiApp);
        }

        /// <summary>A wooden 45x145 member from a to b.</summary>
        private static FamilyInstance WoodenMember(Document document, XYZ a, XYZ b)
        {
            FamilyInstance member = Member(document, FramingType(document, 45, 145), a, b);
            member.StructuralMaterialType = StructuralMaterialType.Wood;
            return member;
        }

        private static Element Beam(Document document) => WoodenMember(document, XYZ.Zero, new XYZ(10, 0, 0));

        /// <summary>A truss of three wooden members, whose ids it adds to members.</summary>
        private static Truss WoodenTruss(Document document, List<ElementId> members)
        {
            var truss = new Truss { TrussType = new TrussType(), Category = new Category(BuiltInCategory.OST_StructuralTruss), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            document.AddElement(truss.TrussType);
            document.AddElement(truss);
            foreach (var (a, b) in new[] { (XYZ.Zero, new XYZ(10, 0, 0)), (XYZ.Zero, new XYZ(5, 0, 3)), (new XYZ(5, 0, 3), new XYZ(10, 0, 0)) })
            {
                members.Add(WoodenMember(document, a, b).Id);
                truss.AddMember(members.Last(), TrussMemberType.Web);
            }
            return truss;
        }

        /// <summary>A floor or roof of one 0.5 ft structure layer below its top, whose corners are given (in one plane).</summary>
        internal static HostObject FloorOrRoof(Document document, bool roof, params XYZ[] corners)
        {
            HostObjAttributes type = roof ? new RoofType() : (HostObjAttributes)new FloorType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer> { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }, 0, 0));
            document.AddElement(type);
            new HostObjectAttrbutesAndLayerInfo(type).PersistOn(type);
            var top = new List<CurveLoop> { CurveLoop.Create(Enumerable.Range(0, corners.Length).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % corners.Length])).ToList()) };
            HostObject host = roof ? new RoofBase { Profile = top, Category = new Category(BuiltInCategory.OST_Roofs) } : (HostObject)new Floor { Profile = top, Category = new Category(BuiltInCategory.OST_Floors) };
            host.ChangeTypeId(type.Id);
            document.AddElement(host);
            return host;
        }

        /// <summary>
        /// A flat floor or roof, 10 x 8 ft of one 0.5 ft structure layer below its top (from the origin), its wooden
        /// members framed as FramedWall frames its wall, the wall's plane laid halfway through it (the stand-in's
        /// members can't be turned about their axis, as a sloping roof's plates would be).
        /// </summary>
        private static HostObject FramedFloorOrRoof(Document document, bool roof, out FamilyInstance[] members)
        {
            HostObject host = FloorOrRoof(document, roof, XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 0), new XYZ(0, 8, 0));
            host.AddParameter(new Parameter("FM SortMark", StorageType.String, "H1"));
            Transform toHost = Transform.Identity;
            toHost.BasisY = XYZ.BasisZ;
            toHost.BasisZ = XYZ.BasisY;
            toHost.Origin = new XYZ(0, 0, -0.25);
            FramedWall.Frame(document, host, HostObjectProfileUtilities.GetAllLayers(host)[0], toHost, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            members = new[] { stud, plate, brace };
            foreach (FamilyInstance member in members) member.StructuralMaterialType = StructuralMaterialType.Wood;
            return host;
        }

        /// <summary>The ElementNumber of each part of the BTLx files written (as many as files), in order.</summary>
        private string[] BtlxPartNumbers(int files = 1)
        {
            string[] written = Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories);
            Assert.Equal(files, written.Length);
            return written.SelectMany(f => XDocument.Load(f).Descendants(XName.Get("Part", "http://www.design2machine.com")))
                .Select(p => (string)p.Attribute("ElementNumber")).OrderBy(int.Parse).ToArray();
        }

        /// <summary>Core's work for an export of picked members, or of all (Core.ExportFrame once the configuration is chosen).</summary>
        internal static Result ExportPicked<T>(DocumentContainer docH, HostType hostType, CncType saw, bool allFrames = false)
        {
            CoreSawType = saw;
            GLOBAL_STATE.InitFrameHostType(hostType);
            var analyzerConfig = new FrameAnalyzerConfiguration(docH, true);
            analyzerConfig.ExportConfig = ExportConfiguration.ManageConfigBySaw(analyzerConfig.ExportConfig);
            Assert.True(analyzerConfig.ExportConfig.CheckIfProjectInformationAvailableAndParametersAreSetAndExist());
            var analyzer = CncFrameUtils.CreateHostFrameAnalyzer(saw, docH, hostType, analyzerConfig, true);
            analyzer.FrameAnalyzerConfig = analyzerConfig;
            analyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
            analyzer.HostBoundingPlanesProvider = CncFrameUtils.CreateHostBoundingPlanesProvider(docH, saw, hostType, analyzerConfig);
            return new FrameCncExporter<T>(docH, analyzerConfig, new OrderByParameterInfosProvider(docH, MarkingUiCategory.General))
            {
                FrameDataProvider = CncFrameUtils.CreateFrameDataProvider<T>(docH, hostType, analyzerConfig.ExportConfig.AssemblyStationConfig.ExportAsMultiPanelInOneFile, allFrames),
                FrameFactoryForExport = CncFrameUtils.CreateFrameFactory<T>(docH, hostType, analyzerConfig),
                HostFrameAnalyzer = analyzer,
                CncFormat = CncFormatUtils.CreateMachineCncDataFormat(saw, hostType, docH, allFrames)
            }.ExportData();
        }

        /// <summary>
        /// Core's work for an export of the selected framed hosts (FrameCncExporterByConfigInHost.Export, one configuration
        /// chosen for all): its steps, but the choice and the three checks that may show the report on members (WPF's Visibility).
        /// </summary>
        internal static Result ExportHosts(DocumentContainer docH, HostType hostType, CncType saw, Action<FrameAnalyzerConfiguration> configure = null)
        {
            CoreSawType = saw;
            GLOBAL_STATE.InitFrameHostType(hostType);
            var exporter = new FrameCncExporterByConfigInHost(docH, hostType, false, null);
            object Step(string name, object arg) =>
                typeof(FrameCncExporterByConfigInHost).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, name == "CollectConfigsForFrames" ? new[] { ViewModelResult.Ok, arg } : new[] { arg });
            var withConfig = (List<WallAndFramesWithConfig>)Step("CollectConfigsForFrames", CncFrameUtils.CreateFrameDataProvider<WallAndFrames>(docH, hostType, true, false).Provide(docH));
            withConfig.ForEach(c => configure?.Invoke(c.FrameAnalyzerConfig));
            List<CncFrame> frames = new WallAndFrameCncFrameCreatorByConfigNameInFrame(StructuralMaterialType.Wood, TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                FramingHostUtils.GetLayerParts, CncFrameUtils.CreateStructuralWoodenConnectorsProviderFactory()).CreateCncFrameStructure(docH, withConfig);
            var parsed = (List<IParsedHost>)Step("AnalyzeFrames", Step("FilterOutFrameLayers", Step("OrderFrameHost", frames)));
            return exporter.CncFormat.FormatDataForPersistance(parsed) && exporter.CncFormat.PersistData() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>Runs the export, closing the list of the files written that it shows at the end.</summary>
        internal static Result WithTheListOfExportedFilesClosed(Func<Result> export)
        {
            var closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList().ForEach(f => f.Close());
            closer.Start();
            try
            {
                return export();
            }
            finally
            {
                closer.Stop();
            }
        }

        /// <summary>Runs the job, closing the windows that it shows; and the text of the message box shown (Mono's keeps it in msgbox_text).</summary>
        internal static (Result, string) WithTheMessageShown(Func<Result> job)
        {
            string shown = null;
            var closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible).ToList().ForEach(f =>
            {
                shown = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) ?? shown;
                f.Close();
            });
            closer.Start();
            try
            {
                return (job(), shown ?? "none shown");
            }
            finally
            {
                closer.Stop();
            }
        }

        [Fact]
        public void ExportBeam_WritesThePickedBeamToTheHundeggerFile_InTheProjectsFolder()
        {
            DocumentContainer docH = Project(true, Beam);

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Element>(docH, HostType.Frame, CncType.Hundegger_BVX));

            Assert.Equal(Result.Succeeded, result);
            string file = Directory.GetFiles(_projectFolder, "*.bvn", SearchOption.AllDirectories).Single();
            XElement part = XDocument.Load(file).Descendants("PartType").Single();
            Assert.Equal(new[] { "3048", "45", "145" }, new[] { "Length", "Width", "Height" }.Select(a => (string)part.Attribute(a)));
            Assert.Contains(XDocument.Load(file).Descendants("AttDefType"), a => (string)a.Attribute("Title") == "Project Name" && (string)a.Attribute("Hint") == "House");
        }

        [Fact]
        public void ExportBeam_OfAMemberWithOneEndCutAt45Degrees_WritesItAtItsFullLength_WithTheAngledEndCut()
        {
            DocumentContainer docH = Project(true, document =>
            {
                // The beam's solid, its end at x 10 cut at 45° in plan across its 45 mm width.
                FamilyInstance member = WoodenMember(document, XYZ.Zero, new XYZ(10, 0, 0));
                double w = 45 * Mm / 2, h = 145 * Mm / 2;
                XYZ[] outline = { new XYZ(0, -w, -h), new XYZ(10, -w, -h), new XYZ(10 - 2 * w, w, -h), new XYZ(0, w, -h) };
                member.BoxSize = null;
                member.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>
                {
                    CurveLoop.Create(outline.Select((p, i) => (Curve)Line.CreateBound(p, outline[(i + 1) % 4])).ToList())
                }, XYZ.BasisZ, 2 * h));
                return member;
            });

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Element>(docH, HostType.Frame, CncType.Hundegger_BVX));

            Assert.Equal(Result.Succeeded, result);
            string file = Directory.GetFiles(_projectFolder, "*.bvn", SearchOption.AllDirectories).Single();
            XElement part = XDocument.Load(file).Descendants("PartType").Single();
            Assert.Equal("3048", (string)part.Attribute("Length"));
            // Its saw cuts (the file measures from the end at x 10): each end's square cut, and the 45° cut at that end, 22.5 mm in.
            Assert.Equal(new[] { "Right 90 0", "Right 45 22.5", "Left 90 3048" },
                part.Descendants("SawCut").Select(c => string.Join(" ", new[] { "Orientation", "Angle", "LengthMeas" }.Select(a => (string)c.Attribute(a)))));
        }

        [Fact]
        public void ExportTrussBeams_WritesEachMemberOfThePickedTruss()
        {
            var members = new List<ElementId>();
            DocumentContainer docH = Project(true, document => WoodenTruss(document, members));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Truss>(docH, HostType.TrussMember, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(members.Select(m => m.IntegerValue.ToString()), BtlxPartNumbers());
        }

        [Fact]
        public void ExportAllTrusses_WritesAFileForEachTrussOfTheModel_NonePicked()
        {
            var members = new List<ElementId>();
            Document document = Project(_projectFolder);
            WoodenTruss(document, members);
            WoodenTruss(document, members);

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Truss>(new DocumentContainer(Open(document)), HostType.TrussMember, CncType.WEINMANN_BTLx, true));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(members.Select(m => m.IntegerValue.ToString()), BtlxPartNumbers(2));
        }

        [Fact]
        public void ExportAllRafters_SaysThereIsNoRafterSystemToExport_AndWritesNothing()
        {
            Document document = Project(_projectFolder);
            Beam(document); // a beam, no rafter system

            (Result result, string shown) = WithTheMessageShown(() => ExportPicked<WallAndFrames>(new DocumentContainer(Open(document)), HostType.Rafter, CncType.WEINMANN_BTLx, true));

            Assert.Equal(Result.Cancelled, result);
            Assert.Equal(Localization.GetString("messageNoRafterSystemsForExport"), shown);
            Assert.Empty(Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories));
        }

        [Fact]
        public void ExportAllWalls_InAModelWithoutWalls_SaysThereAreNoFramesToExport()
        {
            Document document = Project(_projectFolder);
            Beam(document);
            CoreSawType = CncType.WEINMANN_BTLx;
            Type core = typeof(StartUp).Assembly.GetType("ZenveFen.CncWood.Core");
            object export = Activator.CreateInstance(core, true);
            core.GetField("action").SetValue(export, "cExportAllWalls");
            core.GetField("TransactionName").SetValue(export, Localization.GetString("cExportAllWallsTransaction"));
            core.GetField("uiApp").SetValue(export, Open(document));

            (Result result, string shown) = WithTheMessageShown(() =>
            {
                core.GetMethod("StartProtected").Invoke(export, null);
                return (Result)core.GetField("Result").GetValue(export);
            });

            Assert.Equal(Result.Cancelled, result);
            Assert.Equal(Localization.GetString("messageNoFramesForExport"), shown);
            Assert.Empty(Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories));
        }

        /// <summary>FramedWall's wall of wooden members (stud, plate, brace), sort-marked W1, its layers configured as the tool's defaults give.</summary>
        private static Wall SortMarkedFramedWall(Document document, out FamilyInstance[] members, bool topPlate = false)
        {
            Wall wall = FramedWall.Create(document, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace, topPlate: topPlate);
            members = new[] { stud, plate, brace };
            foreach (FamilyInstance member in members) member.StructuralMaterialType = StructuralMaterialType.Wood;
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            wall.AddParameter(new Parameter("FM SortMark", StorageType.String, "W1"));
            return wall;
        }

        [Fact]
        public void ExportWallBeams_WritesTheMembersOfTheSelectedWallsFrame()
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out FamilyInstance[] members);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal("W1.btlx", Path.GetFileName(Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories).Single()));
            Assert.Equal(members.Select(m => m.Id.IntegerValue.ToString()), BtlxPartNumbers());
        }

        [Fact]
        public void ExportWallBeams_JoinedIntoOneFile_KeepsEveryFileGroupOfTheFirstWall()
        {
            Document document = Project(_projectFolder);
            Wall first = SortMarkedFramedWall(document, out FamilyInstance[] firstMembers);
            Wall second = SortMarkedFramedWall(document, out FamilyInstance[] secondMembers);
            // The first wall's members fall into two files by their Group: its stud in B, the others in A.
            foreach (FamilyInstance member in firstMembers)
                member.AddParameter(new Parameter("Group", StorageType.String, member == firstMembers[0] ? "B" : "A"));

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, first, second)), HostType.WallHost, CncType.WEINMANN_BTLx,
                config =>
                {
                    config.ExportConfig.FrameElementsConfig.SeparateFilesParameter = new ParameterInfoBase { Name = "Group" };
                    config.ExportConfig.AssemblyStationConfig.JointToOneFile = true;
                }));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(firstMembers.Concat(secondMembers).Select(m => m.Id.IntegerValue).OrderBy(id => id).Select(id => id.ToString()), BtlxPartNumbers());
        }

        // A curtain wall's type has no compound structure: its layers are the curtain wall stack, framed on its structure.
        [Fact]
        public void ExportWallBeams_WritesTheMembersOfTheSelectedCurtainWallsFrame()
        {
            Document document = Project(_projectFolder);
            var type = new WallType { Kind = WallKind.Curtain };
            document.AddElement(type);
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.5, Height = 8 };
            wall.ChangeTypeId(type.Id);
            document.AddElement(wall);
            FramedWall.Frame(document, wall, HostObjectProfileUtilities.GetCoreLayer(wall), Transform.Identity, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            var members = new[] { stud, plate, brace };
            foreach (FamilyInstance member in members) member.StructuralMaterialType = StructuralMaterialType.Wood;
            new HostObjectAttrbutesAndLayerInfo(type).PersistOn(type);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(members.Select(m => m.Id.IntegerValue.ToString()), BtlxPartNumbers());
        }

        [Fact]
        public void ExportWallBeams_ForTheRandekCdt4_WritesARowPerMemberOfTheSelectedWallsFrame()
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out FamilyInstance[] members);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.RandekCDT4));

            Assert.Equal(Result.Succeeded, result);
            string[][] rows = File.ReadAllLines(Directory.GetFiles(_projectFolder, "W1.cdt", SearchOption.AllDirectories).Single())
                .Where(l => l.StartsWith("BS:") || l.StartsWith("ST")).Select(l => l.TrimEnd(';').Split(':')).ToArray();
            // A member's row (mm): its code, its sizes and the x, y of its bottom left, its element id last; the plate, the brace, the stud.
            // The frame is seen from the wall's exterior (+Y, the wall drawn along +X unflipped): its left is the plate's end at x 10 ft.
            Assert.Equal(new[] { "BS:3048:145:45:0:0", "STL:2726.21:145:45:1763.95:2478.48", "ST:45:2438.4:145:2415.9:72.5" }, rows.Select(r => string.Join(":", r.Take(6))));
            Assert.Equal(new[] { members[1], members[2], members[0] }.Select(m => m.Id.IntegerValue.ToString()), rows.Select(r => r.Last()));
        }

        [Fact]
        public void ExportWallBeams_ForTheRandekCdt4_OnAMachineWhoseCultureWritesDecimalCommas_WritesDecimalPoints()
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out _);
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Result result;
            try
            {
                result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.RandekCDT4));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(Result.Succeeded, result);
            // The brace's row, as on any machine: its values are colon-separated, their decimals after a point.
            Assert.Contains(File.ReadAllLines(Directory.GetFiles(_projectFolder, "W1.cdt", SearchOption.AllDirectories).Single()), l => l.StartsWith("STL:2726.21:145:45:1763.95:2478.48:"));
        }

        [Fact]
        public void ExportWallBeams_ForTheRandekCdt4_Rotated90Clockwise_WritesTheStudLying()
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out FamilyInstance[] members);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.RandekCDT4,
                config => config.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise = true));

            Assert.Equal(Result.Succeeded, result);
            string[][] rows = File.ReadAllLines(Directory.GetFiles(_projectFolder, "W1.cdt", SearchOption.AllDirectories).Single())
                .Where(l => l.StartsWith("BS:") || l.StartsWith("ST")).Select(l => l.TrimEnd(';').Split(':')).ToArray();
            // Turned a quarter clockwise, the frame's up is the wall's left: the stud lies (STL).
            Assert.Equal("STL", rows.Single(r => r.Last() == members[0].Id.IntegerValue.ToString())[0]);
        }

        // The selected wall exported again while its file is held open by a reader that lets none write (as the machine's
        // software may hold it): the writing fails, where the file of the earlier export was listed and reported as written.
        [Theory]
        [InlineData(CncType.RandekCDT4)]
        [InlineData(CncType.WEINMANN_WUP)]
        public void ExportWallBeams_IntoItsFileHeldOpen_IsNotReportedAsWritten(CncType saw)
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out _);
            Result Export() => WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, saw));
            Assert.Equal(Result.Succeeded, Export());

            using (new FileStream(Directory.GetFiles(_projectFolder, "W1.*", SearchOption.AllDirectories).Single(), FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(Result.Cancelled, Export());
        }

        [Fact]
        public void ExportWallBeams_ForTheHundeggerBvx_MarksADetailHostedOnTheTopPlate()
        {
            Document document = Project(_projectFolder);
            Wall wall = SortMarkedFramedWall(document, out _, topPlate: true);
            FamilyInstance top = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Single(m => (m.Location as LocationCurve)?.Curve.GetEndPoint(0).Z == 8);
            top.StructuralMaterialType = StructuralMaterialType.Wood;
            // A connection 90 mm along the plate, its centre at 7 ft, standing up into it from its underside.
            var detail = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructConnections), Location = new LocationPoint(new XYZ(7, 0, 8 - 72.5 * Mm)), BoxSize = new XYZ(90 * Mm, 45 * Mm, 20 * Mm), Host = top };
            document.AddElement(detail);

            // Core exports within a transaction of its own.
            Result result = WithTheListOfExportedFilesClosed(() => FramingElementJobsTests.InTransaction(document, () => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.WallHost, CncType.Hundegger_BVX)));

            Assert.Equal(Result.Succeeded, result);
            XElement plate = Directory.GetFiles(_projectFolder, "*.bvn", SearchOption.AllDirectories).SelectMany(f => XDocument.Load(f).Descendants("PartType"))
                .Single(p => (string)p.Attribute("Name") == top.Id.IntegerValue.ToString());
            // Its mark spans the connection, 90 mm wide, at its edge nearer the end at 10 ft, which the file measures from: 3048 - 2133.6 - 45 mm.
            XElement mark = plate.Descendants("Marking").Single();
            Assert.Equal(new[] { "869.4", "90" }, new[] { "LengthMeas", "DoubleMarkingDist" }.Select(a => (string)mark.Attribute(a)));
        }

        [Theory]
        [InlineData(HostType.FloorHost)]
        [InlineData(HostType.RoofHost)]
        public void ExportFloorAndRoofBeams_WriteTheMembersOfTheSelectedHostsFrame(HostType hostType)
        {
            Document document = Project(_projectFolder);
            HostObject host = FramedFloorOrRoof(document, hostType == HostType.RoofHost, out FamilyInstance[] members);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, host)), hostType, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(members.Select(m => m.Id.IntegerValue.ToString()), BtlxPartNumbers());
        }

        [Fact]
        public void ExportScheduleBeams_WritesTheMembersOfTheOpenSchedule()
        {
            Element beam = null;
            DocumentContainer docH = Project(true, document => beam = Beam(document));
            var schedule = new ViewSchedule { Name = "Beams", Category = new Category(BuiltInCategory.OST_Views) };
            docH.Doc.AddElement(schedule);
            docH.Doc.ActiveView = schedule;

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<View>(docH, HostType.ScheduleAsWallFrame, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            string file = Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories).Single();
            XElement part = XDocument.Load(file).Descendants(XName.Get("Part", "http://www.design2machine.com")).Single();
            Assert.Equal(beam.Id.IntegerValue.ToString(), (string)part.Attribute("ElementNumber"));
            Assert.Equal(new[] { "3048", "45", "145" }, new[] { "Length", "Width", "Height" }.Select(a => (string)part.Attribute(a)));
        }

        [Fact]
        public void ExportBeam_OfAProjectNeverSaved_WritesNothing_ForItHasNoFolder()
        {
            DocumentContainer docH = Project(false, Beam);

            Assert.Equal(Result.Cancelled, ExportPicked<Element>(docH, HostType.Frame, CncType.Hundegger_BVX));
            Assert.False(Directory.Exists(_projectFolder));
        }

        /// <summary>
        /// The export of the selected framed hosts, its configuration dialog ended by By Parameter (its view model's result,
        /// FrameCncExporterByConfigInHost.CollectConfigsForFrames next): each frame takes the configuration its host names.
        /// </summary>
        [Fact]
        public void ExportHostsByParameter_GivesTheFrameTheConfigurationItsHostNames()
        {
            CoreSawType = CncType.WEINMANN_WUP;
            Document document = Project(null);
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.5, Height = 8 };
            wall.AddParameter(new Parameter("CNC Export Configuration", StorageType.String, "Walls"));
            document.AddElement(wall);
            var docH = new DocumentContainer(Open(document));
            var exporter = new FrameCncExporterByConfigInHost(docH, HostType.WallHost, false, null);
            // The saved configuration of that name (under Mono none can be written: its export folder setting is WPF).
            var walls = new ExportConfiguration { ConfigurationName = "Walls" };
            object provider = typeof(FrameCncExporterByConfigInHost).GetField("_frameAnalyzerConfigProviderByElement", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exporter);
            ((List<ExportConfiguration>)provider.GetType().GetField("_exportConfigs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(provider)).Add(walls);
            var dialog = new ExportConfigSelectionViewModel(docH, true, true);
            dialog.ByConfigParameterCommand.Execute(null);

            var withConfig = (List<WallAndFramesWithConfig>)typeof(FrameCncExporterByConfigInHost).GetMethod("CollectConfigsForFrames", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(exporter, new object[] { dialog.VmResult, new List<WallAndFrames> { new WallAndFrames(wall) } });

            Assert.Same(walls, Assert.Single(withConfig).FrameAnalyzerConfig.ExportConfig);
        }
    }
}
