using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter
{
    /// <summary>
    /// What the CNC export window shows of a configuration: one node whose tabs (export, truss and
    /// wall settings) all edit that configuration, and the project it exports from (RDOC).
    /// </summary>
    public class ConfigTreeWindowCncExporterVM : TreeWindowVM
    {
        public ConfigTreeWindowCncExporterVM(ConfigurationVM config)
        {
            Config = config;
            var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                new MainExportSettingsTab { Data = config },
                new TrussExportSettingTab { Data = config },
                new WallExportSettingsTab { Data = config },
            };
            TreeNodes.Add(new TreeViewNodeProvider(Ac.Mui.Localization.GetString("commandExportToCnc", "Export to CNC"), tabs, "CncExport") { Data = config });
        }

        public ConfigurationVM Config { get; }

        public WPF_DOC_HACk RDOC { get; set; }
    }
}
