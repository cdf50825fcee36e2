using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The kind of member that picks a member's marking rules: details (structural connections)
    /// before the usage, plates by their usage, members without usage as studs.
    /// </summary>
    public class CncElementTypeTests
    {
        private static FamilyInstance Member(BuiltInCategory category, string usage)
        {
            var instance = new FamilyInstance(new FamilySymbol(new Family { Name = "Timber" })) { Category = new Category(category) };
            instance.AddParameter(new Parameter("Usage", StorageType.String, usage));
            return instance;
        }

        [Fact]
        public void DefineCncElementType_DetailsFirst_ThenPlatesByUsage_StudsWithoutUsage()
        {
            Assert.Equal(CNCElementType.Detail, HelperUtils.DefineCncElementType(Member(BuiltInCategory.OST_StructConnections, "")));
            Assert.Equal(CNCElementType.Plate, HelperUtils.DefineCncElementType(Member(BuiltInCategory.OST_StructuralFraming, "Top Plate")));
            Assert.Equal(CNCElementType.Stud, HelperUtils.DefineCncElementType(Member(BuiltInCategory.OST_StructuralFraming, "")));
        }
    }
}
