using System.IO;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The configuration location (what cConfigureConfigurationPaths' window saves): where the
    /// exporter keeps and reads its configurations; and the advanced configuration that
    /// cAdvancedConfiguration's window saves there.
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

        [Fact]
        public void SettingsReadFromABlankFolder_AreSavedWhereTheyAreReadNextTime()
        {
            string office = Directory.CreateDirectory(Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Office")).FullName;
            // A blank folder, as the framing tools' path settings give with the new library system.
            ConfigurationPathConfig settings = ConfigurationPathConfig.GetSettingsFramingTools(true, "", "");
            settings.PersonalPath = office;
            settings.Save.Execute(null);

            Assert.Equal(office, ConfigurationPathConfig.GetSettingsFramingTools(true, "", "").PersonalPath);
        }

        [Fact]
        public void TheAdvancedConfigurationSavedAsTheDefault_IsTheOneTheExportReads()
        {
            // The folder that Core gives the advanced configuration window.
            string folder = Path.Combine(ExportConfigRepository.GetPath(), "CNC Configurations");
            new AdvancedConfigVM { ConfigurationName = "Office" }.Persist("", folder);
            new AdvancedConfigVM { ConfigurationName = "Site" }.Persist("", folder);
            // As the window keeps the one chosen when it closes.
            var repository = new AdvancedConfigRepository(AdvancedConfigVM.GetPath(folder));
            repository.DefaultConfigInfo.ConfigurationName = "Site";
            repository.DefaultConfigInfo.Persist();

            var exportConfig = new FrameAnalyzerConfiguration(new DocumentContainer(SortAndCope.StandInFraming.Open(new Document("House"))));

            Assert.Equal("Site", exportConfig.AdvancedConfig.ConfigurationName);
        }
    }
}