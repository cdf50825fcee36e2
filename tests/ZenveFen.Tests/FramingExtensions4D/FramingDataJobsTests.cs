/*
 * Runs framing jobs end to end on an in-memory document built around FramedWall. The jobs number
 * members by a sort mark setup, draw nailing lines, lay out sheathing parts and save layer links
 * on a wall type. MarkableMembers and SortMarkLibrary prepare the members and a sort mark
 * configuration that several tests share. Configuration files are written under the AppData and
 * repository folders before each job, since the jobs read them from there. Each job runs inside
 * FramingElementJobsTests.InTransaction, and its Result is checked before the document is read
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Common.Model;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs on a frame's data, marks, template project and parts, as FramingCore runs
    /// them once the licence is granted.
    /// </summary>
    public class FramingDataJobsTests : AppDataTestBase
    {
        /// <summary>
        /// FramedWall's members (stud, plate, brace) of the wall marked mark, with the sort mark parameters and the length
        /// parameter (of the value that length gives).
        /// </summary>
        internal static FamilyInstance[] MarkableMembers(Document doc, string mark, string lengthParameter, Func<FamilyInstance, double> length)
        {
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            // The wall's mark goes on the built-in mark parameter, which the default setup copies
            // to the members' host mark.
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            var members = new[] { stud, plate, brace };
            foreach (FamilyInstance member in members)
            {
                // Both sort mark parameters start empty, so any text found later was written by
                // the job.
                member.AddParameter(new Parameter("FM HostMemberSortMark", StorageType.String, ""));
                // The value comes from the caller's callback, so each test chooses how lengths are
                // set.
                member.AddParameter(new Parameter(lengthParameter, StorageType.Double, length(member)));
                member.AddParameter(new Parameter("FM SortMark", StorageType.String, ""));
            }
            return members;
        }

        /// <summary>A library folder of the test only, under its AppData folder, holding the sort mark configuration file: F and two digits, by the length parameter.</summary>
        internal static string SortMarkLibrary(string product, string configFile, string lengthParameter)
        {
            // The folder sits under ApplicationData, in a subfolder named by product;
            // CreateDirectory leaves it as it is if it already exists.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, "Library");
            Directory.CreateDirectory(folder);
            // One list serves as both CompareParameters and SortParameters, so the length
            // parameter is used both to compare members and to order them.
            var byLength = new List<SMParameter> { new SMParameter(lengthParameter) };
            // Prefix F and two digits give marks such as F01, F02 and F03 for the three members.
            Serializer.SerializeXml(new SMConfig { Prefix = "F", Digits = 2, CompareParameters = byLength, SortParameters = byLength }, Path.Combine(folder, configFile));
            return folder;
        }

        [Fact]
        public void MarkAllFramesByNumberingSetup_TheDefaultSetupGivesTheFrameMembersTheWallsMark_AndNumbersThem()
        {
            var doc = new Document();
            FamilyInstance[] members = MarkableMembers(doc, "W1", "Framing Member Cut Length", m => 0.0);
            string library = SortMarkLibrary(Product, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml", "Framing Member Cut Length");

            Result result = FramingElementJobsTests.InTransaction(doc, () => new SortMarkAllFramesByNumberingSetup(doc, library).SortMark("Mark"));

            Assert.Equal(Result.Succeeded, result);
            // The default setup copied the wall's mark W1 onto every member's host mark parameter.
            Assert.All(members, m => Assert.Equal("W1", m.LookupParameter("FM HostMemberSortMark").AsString()));
            // Numbered by length: the stud 8 ft, the brace 8.9 ft, the plate 10 ft.
            Assert.Equal(new[] { "F01", "F03", "F02" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }

        /// <summary>A setup read back from the tool's folder keeps its own steps and sort-mark folder, not the new setup's defaults besides them.</summary>
        [Fact]
        public void MarkAllFramesByNumberingSetup_ASavedSetup_NumbersByTheConfigurationOfItsUsersFolder_AndSkipsTheStepsItUnticks()
        {
            var doc = new Document();
            // Here lengths are the members' location curve lengths, so the configuration in the
            // user folder has real values to order by.
            FamilyInstance[] members = MarkableMembers(doc, "W1", "Framing Member Cut Length", m => ((LocationCurve)m.Location).Curve.Length);
            // A folder named Mine under the numbering setup repository; the setup saved as
            // Mine.xml below points to it.
            string folder = Directory.CreateDirectory(Path.Combine(NumberingSetupRepository.GetRepository(doc).Path, "Mine")).FullName;
            var byLength = new List<SMParameter> { new SMParameter("Framing Member Cut Length") };
            // The configuration names the Structural Framing category and FM SortMark as its
            // parameter, with the same F prefix, two digits and length ordering as the library
            // one.
            Serializer.SerializeXml(new SMConfig { CategoryName = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming).Name, ConfigurationParameter = new SMParameter("FM SortMark"),
                Prefix = "F", Digits = 2, CompareParameters = byLength, SortParameters = byLength }, Path.Combine(folder, "Framing.xml"));
            var setup = new NumberingSetupConfiguration();
            // Every sort and numbering step is unticked; the empty host marks asserted below show
            // that the mark-copying step was skipped.
            setup.SortAndNumbering.Items.ForEach(x => x.IsSelected = false);
            // Tells the setup to take sort mark configurations from the user folder set on the
            // next line.
            setup.LinkToSortMark.ConfigurationLocationType = SortMarkConfigurationsLocation.UserSortMarkFolder;
            setup.LinkToSortMark.Items[0].Item = folder;
            // The folder's configuration, which has no GUID.
            setup.SortStrFamings.Items[0] = new PersistableConfigurationSelectItemModel { Item = new DisplayModel(string.Empty, string.Empty), IsSelected = true };
            // Saved in the repository folder, where the job picks it up as a saved setup.
            Serializer.SerializeXml(setup, Path.Combine(NumberingSetupRepository.GetRepository(doc).Path, "Mine.xml"));

            Result result = FramingElementJobsTests.InTransaction(doc, () => new SortMarkAllFramesByNumberingSetup(doc, folder).SortMark("Mark"));

            Assert.Equal(Result.Succeeded, result);
            Assert.All(members, m => Assert.Equal("", m.LookupParameter("FM HostMemberSortMark").AsString()));
            // The numbering matches the library run, this time from the lengths set on the
            // members.
            Assert.Equal(new[] { "F01", "F03", "F02" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }

        [Fact]
        public void DrawNailingLines_DrawsALineOnTheSheathingAlongTheStudOfTheSelectedFramedWall()
        {
            var doc = new Document();
            // The extra 0.05 substrate layer is the sheathing that the nailing line is drawn on.
            Wall wall = FramedWall.Create(doc, out _, out _, out _, new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId));
            // The wall type's layer info is persisted before parts are made, so the job can read
            // it from the type.
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            // Parts are made in their own transaction before the job, which runs in a separate
            // one.
            FramingElementJobsTests.InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Result.Succeeded; });
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = FramingElementJobsTests.InTransaction(doc, () => CncNailingCalculator.PromptToDrawNailingLines(uiApp.ActiveUIDocument));

            Assert.Equal(Result.Succeeded, result);
            // One line, up the stud at 2 ft, on the sheathing's face 0.275 ft in from the wall's line.
            Curve line = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(ModelCurve)).Cast<ModelCurve>()).GeometryCurve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, -0.275, 0)));
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, -0.275, 8)));
        }

        [Fact]
        public void ApplySheathing_OffsetsTheTopAndBottomOfTheSheathingOfTheSelectedFramedWall_AsItsConfigurationLaysItOut()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out _, new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId));
            var board = new SheathingConfigurationVM { ConfigurationName = "Board" };
            // Both sheet directions get the same 8 by 4 size.
            foreach (var sheet in new[] { board.SheatingDimensionSettings.Vertical, board.SheatingDimensionSettings.Horizontal })
            {
                sheet.Length = 8;
                sheet.Width = 4;
            }
            // Offsets on the inner sheathing's first layer; these are the values expected on the
            // part at the end.
            board.SheatingLayoutSettings.InnerSheathing.FirstLayer.TopOffset = 0.1;
            board.SheatingLayoutSettings.InnerSheathing.FirstLayer.BottomOffset = 0.05;
            // Persisted so the job can find the configuration by the name Board linked below.
            board.Persist();
            var layers = new HostObjectAttrbutesAndLayerInfo(wall.WallType);
            // Every layer of the wall type links to Board, and the links are saved on the type.
            layers.LayerInfo.ForEach(l => l.SheathingConfigurationName = "Board");
            layers.PersistOn(wall.WallType);
            FramingElementJobsTests.InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Result.Succeeded; });
            doc.ActiveView = new View();
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = FramingElementJobsTests.InTransaction(doc, () => new SheathingManager(doc).ApplySheathing(uiApp.ActiveUIDocument, "Sheathing"));

            Assert.Equal(Result.Succeeded, result);
            // The sheathing, on the interior side: its top raised 0.1 ft, its bottom lowered 0.05 ft; the structure's part stays.
            Part[] parts = PartUtils.GetAssociatedParts(doc, wall.Id, false, false).Select(id => (Part)doc.GetElement(id)).OrderBy(p => p.get_BoundingBox(null).Min.Y).ToArray();
            // Sums the face offsets of a part's planar faces whose normal has a Z within 1e-9 of
            // normalZ: 1 picks the top faces and −1 the bottom ones. Every face is cast to
            // PlanarFace.
            double Offset(Part part, double normalZ) => part.get_Geometry(new Options()).OfType<Solid>().SelectMany(x => x.Faces.Cast<PlanarFace>())
                .Where(f => Math.Abs(f.FaceNormal.Z - normalZ) < 1e-9).Sum(f => part.GetFaceOffset(f));
            // TopOffset 0.1 shows as +0.1 on the top face and BottomOffset 0.05 as −0.05 on the
            // bottom face; the structure part has no offsets.
            Assert.Equal(new[] { 0.1, -0.05, 0, 0 }, new[] { Offset(parts[0], 1), Offset(parts[0], -1), Offset(parts[1], 1), Offset(parts[1], -1) });
        }

        [Fact]
        public void LinkHostTypes_ALayersSheathingSetToNone_DropsItsSheathingLink_AndKeepsItsFraming()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            var types = new HostObjectAttrbutesAndLayerInfo(wall.WallType);
            HostObjectLayerConfigVM layer = types.LayerInfo.Single();
            layer.ConfigurationName = "Frame";
            // Sheathing is set to the none string while a GUID is still stored, and it is flagged
            // as set to none by the user in this session.
            layer.SheathingConfigurationName = FrameConfigurationBase.GetNoneString();
            layer.SheathingConfigurationGUID = "board";
            layer.SheathingConfigurationWasSetToNoneByUserInUiSession = true;
            // Only the Frame framing configuration is known, under GUID frame; there are no
            // sheathing or part configurations.
            var links = new FrameHostTypesMegaConfig
            {
                FrameHostTypes = new List<HostObjectAttrbutesAndLayerInfo> { types },
                AllFramingConfigurations = new List<FrameConfigurationBase> { new FrameConfigurationBase("Frame", "frame", ConfigurationType.Wood) },
                AllSheathingConfigurations = new List<FrameConfigurationBase>(),
                AllPartConfigurations = new List<FrameConfigurationBase>(),
            };

            // Persist saves the links onto the wall type, where GetLinkInfo reads them back.
            links.Persist();

            HostObjectLayerConfigVM kept = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(wall.WallType).LayerInfo.Single();
            // The framing link keeps the GUID paired with the name Frame in
            // AllFramingConfigurations.
            Assert.Equal("frame", kept.ConfigurationGUID);
            // The stale GUID board is replaced by "-1", so the sheathing link is dropped.
            Assert.Equal("-1", kept.SheathingConfigurationGUID);
        }
    }
}
