using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.Repository.Repositories.Implementations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    /// <summary>
    /// The configurations of the CNC export window: those saved in the export configurations
    /// folder, each shown with the project it exports from.
    /// </summary>
    public class ConfigManagerCncExporter : GenericConfigManager<ConfigurationVM, ConfigTreeWindowCncExporterVM>
    {
        public ConfigManagerCncExporter(TreeConfigMainWindow form, Document doc)
            : base(new ConfigurationRepository(), x => new ConfigTreeWindowCncExporterVM(x) { RDOC = new WPF_DOC_HACk { ProjectDocument = doc } }, form, doc)
        {
        }

        private class ConfigurationRepository : GenericRepository<ConfigurationVM>
        {
            public ConfigurationRepository() : base(true)
            {
            }

            public override string GetPath()
            {
                return GLOBAL_PARAMETERS.GetConfigurationsFolderPath();
            }
        }
    }
}
