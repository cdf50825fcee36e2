/*
 * Checks that CNCExportSettings reports errors per property through its string indexer: zero log
 * length and negative blade width get the localized positive-number message, and a valid value
 * gives null.
 */
using Ac.Mui;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class CncExportSettingsTests
    {
        [Fact]
        public void AZeroLogLengthOrNegativeBladeWidth_IsRefusedOnItsOwnBox()
        {
            var settings = new CNCExportSettings { LogLenght = 0, SawBladeWidth = -0.01 };
            var message = Localization.GetString("messageEnterPossitiveNumericValue");
            Assert.Equal(message, settings["LogLenght"]);
            Assert.Equal(message, settings["SawBladeWidth"]);

            settings.LogLenght = 12;
            Assert.Null(settings["LogLenght"]);
        }
    }
}
