/*
 * Tests how frames get their order: FramesOrderBy keeps the Guid of whatever ordering is selected
 * in its view model, and that Guid is enough to find the ordering again. The tests then check the
 * orderings themselves: by mark, by a material parameter (sorted by material name), and by a host
 * parameter, which FrameCncExporter applies to frame hosts. All elements are built in an in-memory
 * Document, and results are read back through their parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy;
using ZenveFen.Common.Ordering.Providers;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Export;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace ZenveFen.Tests.CncWood
{
    public class FramesOrderByTests
    {
        [Fact]
        public void TheOrderingChosenInTheViewModelIsTheOneTheSetupKeeps_AndAnUnknownOneStartsAtTheId()
        {
            // The Guid "unknown" matches no item of the provider, so the view model falls back to
            // the item named "Id", as the next assertion shows.
            var setup = new FramesOrderBy { Guid = "unknown", OrderByCollectionProvider = new ElementIdAndMarkOrderingProvider() };

            Assert.Equal("Id", setup.OrderByVM.SelectedItem.Name);

            // Selecting an item writes that item's Guid back into setup.Guid, which the assertion
            // after this line depends on.
            setup.OrderByVM.SelectedItem = setup.OrderByVM.Items.Single(x => x.Name == "Mark");

            Assert.Equal(setup.OrderByVM.SelectedItem.Guid, setup.Guid);
            // A fresh provider is searched by the kept Guid alone, so the test passes only if
            // equal Guids lead to the same ordering.
            var chosen = new ElementIdAndMarkOrderingProvider().Provide().Single(x => x.Guid == setup.Guid);
            var doc = new Document("Order");
            // The marks are added out of order. A plain ordinal string sort would give W1, W10,
            // W2, so the expected W1, W2, W10 shows that the digits in a mark are compared by
            // value.
            var frames = new List<Element> { Wall(doc, "W10"), Wall(doc, "W2"), Wall(doc, "W1") };
            Assert.Equal(new[] { "W1", "W2", "W10" }, chosen.Order(frames).Select(e => e.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString()));
        }

        /// <summary>The members' ordering (as HundeggerSc1Format takes it) by a material parameter goes by the materials' names.</summary>
        [Fact]
        public void MembersOrderedByAMaterialParameter_GoByTheMaterialsNames()
        {
            var doc = new Document("Order");
            var members = new[] { "Oak", "Pine", "Ash" }.Select(name =>
            {
                // Each member holds its material as an ElementId parameter, so ordering by name
                // needs the id resolved to the material element.
                var member = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
                doc.AddElement(member);
                // Material.Create changes the document, so it runs inside the transaction helper
                // of another test class.
                ElementId material = FramingExtensions4D.FramingElementJobsTests.InTransaction(doc, () => Material.Create(doc, name));
                member.AddParameter(new Parameter("Finish Material", StorageType.ElementId, material));
                return (Element)member;
            }).ToList();

            // The entry is found by a name that starts with the parameter name, so an entry's name
            // may carry more text after it.
            var byMaterial = new OrderByParameterInfosProvider(new DocumentContainer(StandInFraming.Open(doc)), MarkingUiCategory.StructuralFraming)
                .Provide().Single(x => x.Name.StartsWith("Finish Material"));

            // The members were created as Oak, Pine, Ash. The expected Ash, Oak, Pine is the
            // alphabetical order of the material names, not the creation order.
            Assert.Equal(new[] { "Ash", "Oak", "Pine" }, byMaterial.Order(members).Select(e => doc.GetElement(e.LookupParameter("Finish Material").AsElementId()).Name));
        }

        /// <summary>
        /// Gives the wall its mark through ALL_MODEL_MARK, which is the parameter both the mark
        /// ordering and the first test's assertion read.
        /// </summary>
        private static Element Wall(Document doc, string mark)
        {
            var wall = new Wall();
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            doc.AddElement(wall);
            return wall;
        }
    }

    /// <summary>
    /// Drives the non-public host ordering of FrameCncExporter directly, with the saw type set on
    /// CncExportTestBase.
    /// </summary>
    public class FramesExportOrderTests : CncExportTestBase
    {
        /// <summary>
        /// Core's export of frames (FrameCncExporter, with the ordering provider that Core gives it) orders them by the
        /// frame ordering that the configuration window keeps, a host parameter of its list (MainExportConfigManager's).
        /// </summary>
        [Fact]
        public void FramesAreExportedInTheOrderOfTheHostParameterThatTheConfigurationKeeps()
        {
            CoreSawType = CncType.WEINMANN_WUP;
            var doc = new Document("Order");
            // The marks W1 to W3 are in order, but the Zone values C, A, B are not, so a result of
            // A, B, C can only come from Zone.
            var walls = new[] { ("W1", "C"), ("W2", "A"), ("W3", "B") }.Select(w =>
            {
                Wall wall = FramingExtensions4D.FramingElementJobsTests.PlainWall(doc, w.Item1);
                wall.AddParameter(new Parameter("Zone", StorageType.String, w.Item2));
                return wall;
            }).ToList();
            var docH = new DocumentContainer(StandInFraming.Open(doc));
            // A new ExportConfiguration gives a FramesOrderingSetup with default values, whose
            // Guid is then replaced on the next line.
            var config = new FrameAnalyzerConfiguration(docH, false) { ExportConfig = new ExportConfiguration() };
            // The Guid comes from the HostFrame provider. The exporter is handed a General
            // provider, yet the frames still come out ordered by Zone.
            config.ExportConfig.FramesOrderingSetup.Guid = new OrderByParameterInfosProvider(docH, MarkingUiCategory.HostFrame).Provide().Single(x => x.Name.StartsWith("Zone")).Guid;

            var exporter = new FrameCncExporter<WallAndFrames>(docH, config, new OrderByParameterInfosProvider(docH, MarkingUiCategory.General));
            // OrderFrameHost is non-public and is reached by reflection. Renaming it makes
            // GetMethod return null and the call throw. Changing its parameters or its return type
            // makes Invoke or the List<CncFrame> cast fail.
            var ordered = (List<CncFrame>)typeof(FrameCncExporter<WallAndFrames>).GetMethod("OrderFrameHost", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(exporter, new object[] { walls.Select(w => new CncFrame { HostElement = w }).ToList() });

            Assert.Equal(new[] { "A", "B", "C" }, ordered.Select(f => f.HostElement.LookupParameter("Zone").AsString()));
        }
    }
}
