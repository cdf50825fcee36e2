using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Tests.FramingExtensions4D;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.CncWood
{
    public class WupFileTests : CncExportTestBase
    {
        /// <summary>FramedWall's wall of wooden members with a sheathing layer, its layers configured as the tool's defaults give, and its parts.</summary>
        internal static Wall SheathedWall(Document doc)
        {
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace,
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId));
            stud.StructuralMaterialType = plate.StructuralMaterialType = brace.StructuralMaterialType = StructuralMaterialType.Wood;
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            FramingElementJobsTests.InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Result.Succeeded; });
            return wall;
        }

        // The framed wall (a stud, a bottom plate and a brace) with its sheathing parts, exported as the frame
        // exporter joins the steps for the WEINMANN WUP saw, into the folder of the project's file, and read back.
        [Fact]
        public void FramedWallIsWrittenWithARowPerMemberAndSheet()
        {
            string folder = _projectFolder;
            var doc = new Document("Frames", Path.Combine(folder, "Frames.rvt"));
            Wall wall = SheathedWall(doc);
            EasyFrameFileTests.ExportWall(doc, wall, CncType.WEINMANN_WUP);

            // The first row of each code, its values (mm); a member's are length, height, thickness, x, y of its bottom left.
            Dictionary<string, string[]> rows = File.ReadAllLines(Assert.Single(Directory.GetFiles(folder, "*.wup", SearchOption.AllDirectories)))
                .Where(l => !l.StartsWith("TXT")).Select(l => l.TrimEnd(';').Split(new[] { ' ' }, 2)).GroupBy(r => r[0]).ToDictionary(g => g.Key, g => g.First()[1].Split(','));
            // The frame's length (ELM), rounded as its writer asks (the long rounding: to thousandths of a mm).
            Assert.Equal(System.Math.Round(double.Parse(rows["ELM"][0]), 3), double.Parse(rows["ELM"][0]));
            // The frame seen from its exterior (+Y) runs from the plate's end (x 10 ft), its left, to the brace's foot 64.85 past the plate's start.
            Assert.Equal(new[] { "3048", "145", "45", "0", "0" }, rows["UG"].Take(5));
            Assert.Equal(new[] { "2438.4", "45", "145", "2415.9", "72.5" }, rows["QS"].Take(5));
            Assert.Equal(2726, double.Parse(rows["BT4"][0]), 0);
            Assert.Equal(new[] { "3048", "2438.4", "15.24", "0", "72.5" }, rows["PLI1"].Take(5));
            // The sheet nailed along the stud's centre line, its whole height.
            Assert.Equal(new[] { 2438.4, 72.5, 2438.4, 2510.9 }, rows["NR"].Take(4).Select(v => System.Math.Round(double.Parse(v), 2)));
        }

        // The framed wall, its stud with a 1 ft high hole through it, 22.5 mm wide and its centre 4 ft up, exported for the
        // WEINMANN WUP saw with no transaction open: the hole's contour is written (mm along and across the stud).
        [Fact]
        public void StudsRectangularHoleExportedWithNoTransactionOpen_IsWritten()
        {
            var doc = new Document("Frames", Path.Combine(_projectFolder, "Frames.rvt"));
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            stud.StructuralMaterialType = plate.StructuralMaterialType = brace.StructuralMaterialType = StructuralMaterialType.Wood;
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            double w = 45 * StandInFraming.Mm / 2, h = 145 * StandInFraming.Mm / 2;
            XYZ[][] loops = { new[] { new XYZ(2 - w, -h, 0), new XYZ(2 + w, -h, 0), new XYZ(2 + w, -h, 8), new XYZ(2 - w, -h, 8) },
                new[] { new XYZ(2 - w / 2, -h, 3.5), new XYZ(2 - w / 2, -h, 4.5), new XYZ(2 + w / 2, -h, 4.5), new XYZ(2 + w / 2, -h, 3.5) } };
            stud.BoxSize = null;
            stud.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(loops.Select(p =>
                CurveLoop.Create(p.Select((q, i) => (Curve)Line.CreateBound(q, p[(i + 1) % p.Length])).ToList())).ToList(), XYZ.BasisY, 2 * h));

            EasyFrameFileTests.ExportWall(doc, wall, CncType.WEINMANN_WUP);

            string[] contour = File.ReadAllLines(Assert.Single(Directory.GetFiles(_projectFolder, "*.wup", SearchOption.AllDirectories)))
                .Where(l => l.StartsWith("PP ")).Select(l => string.Join(",", l.Substring(3).Split(',').Take(2))).ToArray();
            Assert.Equal(new[] { "1066.8,22.5", "1371.6,22.5", "1371.6,0", "1066.8,0", "1066.8,22.5" }, contour);
        }

        // The sheathing trim of the wall's sheathing layer (the WUP file's PLI1), by a configuration that has no item for
        // the sheets' ends: the trim fails, where it left the layer without its trim operations and the caller untold.
        [Fact]
        public void SheathingTrimByAConfigurationWithoutTheEndsItem_Fails()
        {
            var doc = new Document("Frames", Path.Combine(_projectFolder, "Frames.rvt"));
            Wall wall = SheathedWall(doc);
            var docH = new DocumentContainer(StandInFraming.Open(doc));
            CoreSawType = CncType.WEINMANN_WUP;
            var config = new FrameAnalyzerConfiguration(docH);
            var frames = new WallAndFrameCncFrameCreatorByConfigNameInFrame(StructuralMaterialType.Wood, TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                FramingHostUtils.GetLayerParts, CncFrameUtils.CreateStructuralWoodenConnectorsProviderFactory())
                .CreateCncFrameStructure(docH, new List<WallAndFramesWithConfig> { new WallAndFramesWithConfig(new WallAndFrames(wall), config) });
            var analyzer = CncFrameUtils.CreateHostFrameAnalyzer(CncType.WEINMANN_WUP, docH, HostType.WALL, config, false);
            analyzer.FrameAnalyzerConfig = config;
            analyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
            analyzer.HostBoundingPlanesProvider = CncFrameUtils.CreateHostBoundingPlanesProvider(docH, CncType.WEINMANN_WUP, HostType.WALL, config);
            IParsedHost host = Assert.Single(analyzer.Analyze(frames));
            var format = CncFormatUtils.CreateMachineCncDataFormat(CncType.WEINMANN_WUP, HostType.WALL, docH, false);
            Assert.True(format.FormatDataForPersistance(new List<IParsedHost> { host }));
            // The frame's Wup, its layers as the file is written from them.
            var job = (System.Tuple<string, Wup>)Assert.Single((System.Collections.IEnumerable)format.GetType()
                .GetProperty("JobsForPersistance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(format));
            HostLayer sheathing = job.Item2.FrameLayers.Single(l => l.ParsedLayer is ParsedLayerPaneling);
            config.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.RemoveAll(i => i.TrimmingType == SheetingTrimmingType.BottomSide);

            Assert.ThrowsAny<System.Exception>(() => new SheetingLayersTrimmer(docH, new SheatingLayersProfileCurvesCollector(docH))
                .CombineTrimingOperationsBetweenLayers(config, host, new List<HostLayer> { sheathing }, ZenveFen.CncWood.LayerType.VerticalInteriorSheating));
        }

        // The complete nailing (the default) of a paneling layer that holds no layer: its calculation fails, which is not
        // a layer without nail lines (null).
        [Fact]
        public void CompleteNailingOfALayerWithoutLayers_Fails()
        {
            var layer = new ParsedLayerPaneling { Layers = new List<FrameLayerM>() };

            Assert.ThrowsAny<System.Exception>(() => new NailingToBeamsCompleteProvider(null)
                .Provide(new NailingLinesProviderArgs(new ParsedHost(), layer, new SheatingNailingConfig(), null)));
        }
    }
}
