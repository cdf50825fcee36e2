using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy;
using ZenveFen.Common.Ordering.Providers;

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

        private static Element Wall(Document doc, string mark)
        {
            var wall = new Wall();
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            doc.AddElement(wall);
            return wall;
        }
    }
}
