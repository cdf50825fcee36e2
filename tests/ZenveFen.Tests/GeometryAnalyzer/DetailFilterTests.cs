using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Filters;

namespace ZenveFen.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The CNC export leaves out the wooden details that it cuts as dovetails or rounded tenons.
    /// </summary>
    public class DetailFilterTests
    {
        [Theory]
        [InlineData("Timber Beam", true)]
        [InlineData("Dovetail Mortise Detail", false)]
        [InlineData("Dovtail Tenon", false)]
        [InlineData("Rounded Tenon", false)]
        public void DovetailsAndRoundedTenonsAreFilteredOut(string familyName, bool belongs)
        {
            var detail = new FamilyInstance(new FamilySymbol(new Family { Name = familyName }));

            Assert.Equal(belongs, new IsNotDovtail().Belongs(detail));
        }

        [Fact]
        public void AnElementThatIsNoFamilyInstanceIsFilteredOut()
        {
            Assert.False(new IsNotDovtail().Belongs(new Part()));
        }
    }
}
