/*
 * Stores the GUID and name of the selected advanced configuration.
 */
namespace ZenveFen.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    public class AdvancedConfigSettings
    {
        public string SelectedConfigurationGUID { get; set; }
        public string SelectedConfigurationName { get; set; }
    }

}
