/*
 * Checks that a dimensioning configuration saved in the old settings form, under the name of one
 * already saved in the new form, is read back through the new form with the old one's values.
 */
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class DimensioningConfigurationFilesTests : AppDataTestBase
    {
        [Fact]
        public void AnOldConfigurationSavedOverANewOneOfItsName_IsReadBackWithItsSettings()
        {
            new SmartAssembliesSettingsVM { ConfigurationName = "Walls" }.Persist();

            new SmartAssembliesSettings_OLD_VM { ConfigurationName = "Walls", DistanceFromElementFactor = 5 }.Persist();

            var read = SmartAssembliesSettingsVM.Get("Walls");
            Assert.NotNull(read);
            Assert.Equal(5, read.DistanceFromElementFactor);
        }
    }
}
