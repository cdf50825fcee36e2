using System.IO;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The configuration location (what cConfigureConfigurationPaths' window saves): where the
    /// exporter keeps and reads its configurations.
    /// </summary>
    public class CncConfigurationLocationTests : AppDataTestBase
    {
        [Fact]
        public void TheLocationSaved_IsWhereTheExportersConfigurationsAreReadNextTime_AndTheToolsFolderUntilOneIs()
        {
            string toolFolder = ApplicationData.GetApplicationDataAndToolFolder();
            Assert.Equal(Path.Combine(toolFolder, "Export Configuration"), ExportConfigRepository.GetPath());

            string office = Directory.CreateDirectory(Path.Combine(toolFolder, "Office")).FullName;
            ConfigurationPathConfig settings = ConfigurationPathConfig.GetSettings(true, ExportConfigRepository.GetPath());
            settings.PersonalPath = office;
            settings.Persist();

            Assert.Equal(office, ExportConfigRepository.GetPath());
        }
    }
}
