using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using EasyFrameEzf.EasyFrameEzf;
using ZenveFen.CncWood.BuisnessLogic.Export;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Tests.FramingExtensions4D;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.CncWood
{
    public class EasyFrameFileTests : CncExportTestBase
    {
        /// <summary>The wall exported as the frame exporter joins the steps for the saw, into the folder of the project's file (the test's base puts the saw back).</summary>
        internal static void ExportWall(Document doc, Wall wall, CncType saw)
        {
            var docH = new DocumentContainer(StandInFraming.Open(doc));
            // The saw of the session (Core.SawType, internal) chooses the parsed host and the file naming.
            CoreSawType = saw;
            var config = new FrameAnalyzerConfiguration(docH);
            var frames = new WallAndFrameCncFrameCreatorByConfigNameInFrame(StructuralMaterialType.Wood, TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                FramingHostUtils.GetLayerParts, CncFrameUtils.CreateStructuralWoodenConnectorsProviderFactory())
                .CreateCncFrameStructure(docH, new List<WallAndFramesWithConfig> { new WallAndFramesWithConfig(new WallAndFrames(wall), config) });
            var analyzer = CncFrameUtils.CreateHostFrameAnalyzer(saw, docH, HostType.WALL, config, false);
            analyzer.FrameAnalyzerConfig = config;
            analyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
            analyzer.HostBoundingPlanesProvider = CncFrameUtils.CreateHostBoundingPlanesProvider(docH, saw, HostType.WALL, config);
            var format = CncFormatUtils.CreateMachineCncDataFormat(saw, HostType.WALL, docH, false);

            Assert.True(format.FormatDataForPersistance(analyzer.Analyze(frames)));
            Assert.True(format.PersistData());
        }

        // The framed wall (a stud, a bottom plate and a brace, Mark W7) exported as the frame exporter joins the steps
        // for the EasyFrame saw, into the folder of the project's file, and the file read back: named, and its job, by the wall's naming parts.
        [Fact]
        public void WallFrameIsWrittenAsABatchWithOnePartPerMember()
        {
            string folder = _projectFolder;
            var doc = new Document("Frames", Path.Combine(folder, "Frames.rvt"));
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            stud.StructuralMaterialType = plate.StructuralMaterialType = brace.StructuralMaterialType = StructuralMaterialType.Wood;
            var wallType = (WallType)doc.GetElement(wall.GetTypeId());
            new HostObjectAttrbutesAndLayerInfo(wallType).PersistOn(wallType);
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W7"));
            ExportWall(doc, wall, CncType.EasyFrame);

            string file = Assert.Single(Directory.GetFiles(Path.Combine(folder, "WALL"), "*.ezf"));
            Assert.Equal("W7.ezf", Path.GetFileName(file));
            var batch = (Batch)Serializer.DeserializeXml(typeof(Batch), file, false, false);
            Assert.Equal("W7", Assert.Single(batch.Jobs).JobName);
            var parts = Assert.Single(Assert.Single(batch.Jobs[0].Bundles).BuildingComponents).Parts;
            Assert.Equal(new[] { stud, plate, brace }.Select(m => m.UniqueId.ToLower()), parts.Select(p => p.PartUniqueId));
            // Sizes in inches: the plate 10 ft long, the members 45 mm thick.
            Assert.Equal(120, parts[1].ComponentLength, 3);
            Assert.All(parts, p => Assert.Equal(1.772, p.Thickness, 3));
            // The elevation X runs from the frame's left face into the frame: no member lies left of it.
            Assert.All(parts.SelectMany(p => p.ElevationPoints), pt => Assert.True(pt.X >= 0, pt.X.ToString()));
        }

        // The file naming by parameters (EasyFrame's), as the export configuration fills it (FileNamingPartsFiller): with none saved, the host's Mark.
        [Fact]
        public void FileNamingByParameters_WithNoneSaved_IsTheWallsMark()
        {
            var doc = new Document("Frames");
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            wall.AddParameter(new Parameter("Comments", StorageType.String, "north"));
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W7"));
            CoreSawType = CncType.EasyFrame;

            var naming = new FileNamingPartsFiller(new DocumentContainer(StandInFraming.Open(doc))).FillFileNamingParts(new NamingRuleByParameter());

            Assert.Equal("W7", naming.GenerateName(wall));
        }

        // One configuration given to two frames (as the export by the frames' configurations gives it to each,
        // FrameAnalyzerConfigProviderByElement.Provide): its file naming by parameters takes its parts once.
        [Fact]
        public void FileNaming_OfAConfigurationGivenToTwoFrames_TakesItsPartsOnce()
        {
            var doc = new Document("Frames");
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W7"));
            CoreSawType = CncType.EasyFrame;
            var provider = new FrameAnalyzerConfigProviderByElement(new DocumentContainer(StandInFraming.Open(doc)), null);
            var config = new ExportConfiguration();

            provider.Provide(config);
            var second = provider.Provide(config);

            Assert.Equal("W7", second.ExportConfig.FileNamingConfigByParams.FileNamingByParams.GenerateName(wall));
        }
    }
}
