/*
 * Checks SplitByElementsSettings in three ways: the defaults InitInputDefaultValues sets for each
 * unit system, the per-property errors reported by the string indexer together with
 * AllPropertiesValid, and what survives an XML round trip. Lengths are stored in feet, so metric
 * defaults are millimetres divided by 304.8.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.SplitExtentions.Enums;
using ZenveFen.SplitExtentions.Persistance;

namespace ZenveFen.Tests.SplitExtentions
{
    public class SplitByElementsSettingsTests
    {
        /// <summary>
        /// Metric defaults are 250, 300 and 600 mm in feet; for example, 250 / 304.8 is about 0.820
        /// ft. Imperial defaults are 1 and 2 ft.
        /// </summary>
        [Theory]
        [InlineData(DisplayUnit.METRIC, 250 / 304.8, 300 / 304.8, 600 / 304.8)]
        [InlineData(DisplayUnit.IMPERIAL, 1.0, 2.0, 2.0)]
        public void InitInputDefaultValues_SetsLengthsInFeetForTheUnitSystem_AndDisablesEverySplit(
            DisplayUnit units, double distance, double minWindowWidth, double minOtherWidth)
        {
            // The door flag and the action are set first, so the test shows that
            // InitInputDefaultValues overwrites both.
            var settings = new SplitByElementsSettings { IsSplittingByDoorEnabled = true, IntersectingSplitAction = IntersectingSplitAction.Ignore_Location };

            settings.InitInputDefaultValues(units);

            Assert.Equal(distance, settings.DoorSplitDistance, 9);
            Assert.Equal(distance, settings.SystemSplitDistance, 9);
            Assert.Equal(minWindowWidth, settings.MinSplittingWindowWidth, 9);
            Assert.Equal(minOtherWidth, settings.MinSplittingDoorWidth, 9);
            Assert.Equal(minOtherWidth, settings.MinSplittingSystemWidth, 9);
            // SplitByOpenings is false even though door splitting was enabled beforehand.
            Assert.False(settings.SplitByOpenings);
            Assert.Equal(IntersectingSplitAction.MoveAndCreate, settings.IntersectingSplitAction);
        }

        [Fact]
        public void Validation_RejectsNegativeValues_AndZeroOnlyWhenTheBoundIsExclusive()
        {
            // With the default validation types, zero is accepted for both a distance and a width,
            // and the indexer reports no error.
            var settings = new SplitByElementsSettings { DoorSplitDistance = 0, MinSplittingWindowWidth = 0 };

            Assert.Empty(settings[nameof(SplitByElementsSettings.DoorSplitDistance)]);
            Assert.Empty(settings[nameof(SplitByElementsSettings.MinSplittingWindowWidth)]);
            Assert.True(settings.AllPropertiesValid);

            // Under LessOrEqual, a tiny positive door distance is already reported. The same
            // setting later accepts 0.5.
            settings.DoorDistanceValidationType = ValidationType.LessOrEqual;
            settings.DoorSplitDistance = 1e-9;
            Assert.NotEmpty(settings[nameof(SplitByElementsSettings.DoorSplitDistance)]);
            Assert.False(settings.AllPropertiesValid);

            // A negative width is reported, and any single error makes AllPropertiesValid false.
            settings.MinSplittingWindowWidth = -0.1;
            settings.DoorSplitDistance = 0.5;
            Assert.Empty(settings[nameof(SplitByElementsSettings.DoorSplitDistance)]);
            Assert.NotEmpty(settings[nameof(SplitByElementsSettings.MinSplittingWindowWidth)]);
            Assert.False(settings.AllPropertiesValid);

            settings.WindowSplitDistance = -0.1;
            Assert.NotEmpty(settings[nameof(SplitByElementsSettings.WindowSplitDistance)]);

            // Setting both window values back to 0.3 clears their errors, and the whole object
            // becomes valid again.
            settings.MinSplittingWindowWidth = 0.3;
            settings.WindowSplitDistance = 0.3;
            Assert.Empty(settings[nameof(SplitByElementsSettings.MinSplittingWindowWidth)]);
            Assert.Empty(settings[nameof(SplitByElementsSettings.WindowSplitDistance)]);
            Assert.True(settings.AllPropertiesValid);
        }

        [Fact]
        public void XmlRoundTrip_KeepsTheUserValues_ButNotTheDerivedOrValidationState()
        {
            var settings = new SplitByElementsSettings
            {
                GenericSplitDistance = 0.7, MinSplittingDoorWidth = 2.5, IsSplittingByWindowEnabled = true,
                IntersectingSplitAction = IntersectingSplitAction.Ignore_Location,
                WindowDistanceValidationType = ValidationType.LessOrEqual
            };
            var serializer = new XmlSerializer(typeof(SplitByElementsSettings));
            var writer = new StringWriter();
            // The settings are serialized with XmlSerializer into a string and then read back from
            // it.
            serializer.Serialize(writer, settings);

            var loaded = (SplitByElementsSettings)serializer.Deserialize(new StringReader(writer.ToString()));

            // SplitByOpenings is never written, so it is derived rather than stored.
            Assert.DoesNotContain("SplitByOpenings", writer.ToString());
            Assert.Equal(0.7, loaded.GenericSplitDistance);
            Assert.Equal(2.5, loaded.MinSplittingDoorWidth);
            Assert.True(loaded.IsSplittingByWindowEnabled);
            // The door flag was never set, so it loads with its default of false.
            Assert.False(loaded.IsSplittingByDoorEnabled);
            Assert.Equal(IntersectingSplitAction.Ignore_Location, loaded.IntersectingSplitAction);
            // The LessOrEqual validation type does not survive the round trip and comes back as
            // Less.
            Assert.Equal(ValidationType.Less, loaded.WindowDistanceValidationType);
        }
    }
}
