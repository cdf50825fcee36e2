/*
 * Checks how the tool settings are built. With no saved file, the timber length limits come from
 * the component library's unit system. Values changed and persisted are then what the next
 * GetConfig returns.
 */
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class ToolSettingsTests : AppDataTestBase
    {
        /// <summary>
        /// Each row pairs a unit system with two expected values. The first is the maximum timber
        /// length, which both maximum-length settings share; the second is the minimal cut length,
        /// which the cripple and stud cuts share.
        /// </summary>
        [Theory]
        [InlineData("Imperial", 16, 0.0833333333)]
        [InlineData("Metric", 19.6850394, 0.0820209974)]
        public void WithoutASavedFileTheTimberLengthsFollowTheLibraryUnitSystem(string unitType, double maxLength, double minCut)
        {
            // The unit type is set before GetConfig, because the defaults are picked from it when
            // no saved settings exist.
            ConfigAppDomain.SetComponentLibraryUnitType(unitType);

            var settings = ToolSettings.GetConfig();

            Assert.Equal(maxLength, settings.MaximumLegthOfTimber);
            Assert.Equal(maxLength, settings.MaximumLengthOfTimberForTopCoverBottomPad);
            Assert.Equal(minCut, settings.MinimalCripleCutLength);
            Assert.Equal(minCut, settings.MinimalStudCutLength);
        }

        [Fact]
        public void SavedSettingsAreReadBackWithTheSameValues()
        {
            ConfigAppDomain.SetComponentLibraryUnitType("Imperial");
            var saved = ToolSettings.GetConfig();
            saved.MaximumLegthOfTimber = 12;
            saved.MinimalStudCutLength = 0.25;
            saved.NumberTopBottomPlates = false;
            // Persist writes the changed settings, so the second GetConfig reads them back instead
            // of building defaults.
            saved.Persist();

            var read = ToolSettings.GetConfig();

            Assert.Equal(12, read.MaximumLegthOfTimber);
            Assert.Equal(0.25, read.MinimalStudCutLength);
            Assert.False(read.NumberTopBottomPlates);
            // The cripple cut length was never changed, so it reads back as the Imperial default
            // from the first row of the theory above.
            Assert.Equal(0.0833333333, read.MinimalCripleCutLength);
        }
    }
}
