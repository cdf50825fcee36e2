using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Tests.CncWood;

namespace ZenveFen.Tests.FramingExtensions4D.Roof
{
    /// <summary>
    /// A roof of one sloping plane has one top face (the roof framing and the smart details take only
    /// such roofs); its edges cut square to the slope are no top faces.
    /// </summary>
    public class RoofTopFacesTests
    {
        [Fact]
        public void ASlopedRoofOfOnePlane_IsSupported()
        {
            var roof = (RoofBase)CncExportJobTests.FloorOrRoof(new Document(), true, XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 4), new XYZ(0, 8, 4));

            Assert.True(SmartDetailSupportedCategories.IsRoofSupportedForDetailsHost(roof, true));
        }
    }
}
