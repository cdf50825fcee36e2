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

namespace ZenveFen.Tests.CncWood
{
    public class FramesOrderByTests
    {
        [Fact]
        public void TheOrderingChosenInTheViewModelIsTheOneTheSetupKeeps_AndAnUnknownOneStartsAtTheId()
        {
            var setup = new FramesOrderBy { Guid = "unknown", OrderByCollectionProvider = new ElementIdAndMarkOrderingProvider() };

            Assert.Equal("Id", setup.OrderByVM.SelectedItem.Name);

            setup.OrderByVM.SelectedItem = setup.OrderByVM.Items.Single(x => x.Name == "Mark");

            Assert.Equal(setup.OrderByVM.SelectedItem.Guid, setup.Guid);
            var chosen = new ElementIdAndMarkOrderingProvider().Provide().Single(x => x.Guid == setup.Guid);
            var doc = new Document("Order");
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
                var member = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
                doc.AddElement(member);
                member.AddParameter(new Parameter("Finish Material", StorageType.ElementId, Material.Create(doc, name)));
                return (Element)member;
            }).ToList();

            var byMaterial = new OrderByParameterInfosProvider(new DocumentContainer(StandInFraming.Open(doc)), MarkingUiCategory.StructuralFraming)
                .Provide().Single(x => x.Name.StartsWith("Finish Material"));

            Assert.Equal(new[] { "Ash", "Oak", "Pine" }, byMaterial.Order(members).Select(e => doc.GetElement(e.LookupParameter("Finish Material").AsElementId()).Name));
        }

        private static Element Wall(Document doc, string mark)
        {
            var wall = new Wall();
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            doc.AddElement(wall);
            return wall;
        }
    }
}
