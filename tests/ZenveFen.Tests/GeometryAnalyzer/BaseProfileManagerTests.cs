using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Tests.CncWood;

namespace ZenveFen.Tests.GeometryAnalyzer
{
    /// <summary>The outline of a host that the framing frames, read from its face.</summary>
    public class BaseProfileManagerTests
    {
        [Fact]
        public void ASlopedRoofsProfile_IsItsOutline()
        {
            HostObject roof = CncExportJobTests.FloorOrRoof(new Document(), true, XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 4), new XYZ(0, 8, 4));

            CurveArray profile = BaseProfileManager.CalculateProfile(roof, null, null);

            // 10 ft along the eaves, 8.944 ft up the slope
            Assert.Equal(new[] { 8.944, 8.944, 10, 10 }, profile.Cast<Curve>().Select(c => System.Math.Round(c.Length, 3)).OrderBy(l => l));
        }
    }
}
