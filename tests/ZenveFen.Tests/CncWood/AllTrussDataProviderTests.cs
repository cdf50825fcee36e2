/*
 * Checks that AllTrussDataProvider returns only the trusses whose type is not flagged as metal.
 * The metal flag is an integer "Metal Truss" parameter set to 1 on the truss type. The provider
 * reads the model through a DocumentContainer built on a UI application whose active document
 * holds both trusses.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Tests.CncWood
{
    public class AllTrussDataProviderTests
    {
        [Fact]
        public void AllTrussesForExport_AreTheWoodenTrussesOfTheModel()
        {
            var doc = new Document("Trusses");
            var wood = new TrussType();
            var metal = new TrussType();
            // The flag is placed on the type, not on the truss, so the provider has to look at
            // each truss's type.
            metal.AddParameter(new Parameter("Metal Truss", StorageType.Integer, 1));
            doc.AddElement(wood);
            doc.AddElement(metal);
            // The local helper gives each truss the structural truss category and adds it to the
            // same document as its type.
            Truss Add(TrussType type)
            {
                var truss = new Truss { TrussType = type, Category = new Category(BuiltInCategory.OST_StructuralTruss) };
                doc.AddElement(truss);
                return truss;
            }
            Truss wooden = Add(wood);
            Add(metal);
            var uiApp = new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) };

            var trusses = new AllTrussDataProvider().Provide(new DocumentContainer(uiApp));

            // Comparing the whole sequence proves that the metal truss is excluded, not just that
            // the wooden one is present.
            Assert.Equal(new[] { wooden }, trusses);
        }
    }
}
