using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class RuleFilteringTests
    {
        [Fact]
        public void StructuralMaterialFilterPassesOnlyFamilyInstancesOfThatMaterial()
        {
            var config = new FilterElementsConfiguration();
            Assert.False(config.IsFilterActive());

            config.FilterByStructuralMaterialType = (int)StructuralMaterialType.Wood;
            Assert.True(config.IsFilterActive());

            var symbol = new FamilySymbol(new Family());
            Assert.True(config.PassesFilter(new FamilyInstance(symbol) { StructuralMaterialType = StructuralMaterialType.Wood }));
            Assert.False(config.PassesFilter(new FamilyInstance(symbol) { StructuralMaterialType = StructuralMaterialType.Steel }));
            Assert.False(config.PassesFilter(new Element()));
        }
    }
}
