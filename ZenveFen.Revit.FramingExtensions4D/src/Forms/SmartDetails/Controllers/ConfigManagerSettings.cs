/*
 * Connects the smart details tree window's combo box and its save and delete buttons to a
 * repository of configuration files in the folder that the path settings choose. The constructor
 * fixes that folder, builds the repository, wires the handlers and then calls Reload to fill the
 * list. A selection change binds the window to a new view model of the chosen configuration,
 * except while Reload is filling the box. Reload and each action catch any exception and return
 * without acting further.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// The configurations of the smart details: where they are kept, and those that the smart details
    /// window offers (or only the element's own, when one is given), saved and deleted from it.
    /// </summary>
    public class ConfigManagerSettings : ConfigManagerBase, IConfigManagerVM<ConfigurationTreeWindowVM>
    {
        public const string SmartDetailsConfigurationsFolderName = "SmartDetails Configurations";

        private readonly SettingsConfigurationRepository _repository;
        private readonly SmartDetailsConfiguration _externalConfigFromElement;
        /// <summary>
        /// This is false only while Reload replaces the items, so the selection changes that Reload
        /// causes do not rebind the window.
        /// </summary>
        private bool _refresh = true;

        public ConfigManagerSettings(UIApplication uiApp, TreeConfigMainWindow form, Document doc, bool isUpdate,
            List<SmartDetailHost> selectedElements, SmartDetailsConfiguration externalConfigFromElement, bool isOneUpdate)
            : base(doc, form)
        {
            PathToConfigs = GetConfigurationPath();
            _repository = new SettingsConfigurationRepository(PathToConfigs, doc);
            // The default name is read once here, and Reload selects by it.
            _defaultConfigName = _repository.DefaultConfigInfo?.ConfigurationName ?? string.Empty;
            _externalConfigFromElement = externalConfigFromElement;

            cbConfigs = _form.cbConfigsA;
            _form.btSaveA.Click += btSave_Click;
            _form.btDeleteA.Click += btDelete_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;
            Reload();
        }

        /// <summary>
        /// The folder of the configurations that the path settings name: the personal one where it
        /// is on and set, else the shared one where that is on and set, else the personal default.
        /// </summary>
        public static string GetConfigurationPath()
        {
            var settings = ConfigurationPathConfig.GetSettings();
            // For example, Personal on with a blank PersonalPath, and Shared on with a path set,
            // gives SharedPath.
            if (settings.Personal && !string.IsNullOrWhiteSpace(settings.PersonalPath))
                return settings.PersonalPath;
            if (settings.Shared && !string.IsNullOrWhiteSpace(settings.SharedPath))
                return settings.SharedPath;
            return new ConfigurationPathConfig().PersonalPath;
        }

        /// <summary>
        /// Lists the configurations again (the element's own only, when given), the default one
        /// selected; a default configuration is made when there is none.
        /// </summary>
        public void Reload()
        {
            try
            {
                List<SmartDetailsConfiguration> configs;
                // The element's own configuration replaces the list, and the repository is then
                // not reread.
                if (_externalConfigFromElement != null)
                {
                    configs = new List<SmartDetailsConfiguration> { _externalConfigFromElement };
                }
                else
                {
                    _repository.ReLoad();
                    configs = _repository.GetConfigBaseInfo();
                    if (configs.Count == 0)
                    {
                        // This is called with the still empty list when the folder holds no
                        // configurations.
                        _repository.CreateDefaultConfiguration(PathToConfigs, null, configs);
                    }
                }

                _refresh = false;
                cbConfigs.ItemsSource = configs;
                cbConfigs.DisplayMemberPath = nameof(SmartDetailsConfiguration.ConfigurationName);
                // For example, with configurations A and B and the default name B, B is selected,
                // and with no name matching, A is selected.
                cbConfigs.SelectedItem = configs.Find(x => x.ConfigurationName == _defaultConfigName) ?? configs.FirstOrDefault();
                _refresh = true;
            }
            catch
            {
            }
        }

        public SmartDetailsConfiguration GetCurentConfig()
        {
            // With nothing selected, or with a selection of another type, the repository's default
            // configuration is used.
            return cbConfigs?.SelectedItem as SmartDetailsConfiguration ?? _repository.GetDefaultConfigItem();
        }

        public ConfigurationTreeWindowVM GetCurentConfigVM()
        {
            // Each call builds a new view model around the current configuration.
            return new ConfigurationTreeWindowVM(GetCurentConfig());
        }

        public void SaveAndSetDefaultConfig()
        {
            try
            {
                // The configuration is saved first, so the name stored as the default is that of a
                // configuration already written to the folder.
                btSave_Click(null, null);
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = GetCurentConfig();
                // The configuration is written to the configurations folder under its own name.
                config.Persist(PathToConfigs, config.ConfigurationName);
            }
            catch
            {
            }
        }

        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DeleteFile(GetCurentConfig().ConfigurationName);
                // Reload suppresses the selection event, so the window is bound to the new current
                // configuration explicitly after it.
                Reload();
                _form.BindCurrentConfig(GetCurentConfigVM());
            }
            catch
            {
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is skipped while Reload is setting the items and the selection.
            if (_refresh)
            {
                _form.BindCurrentConfig(GetCurentConfigVM());
            }
        }
    }
}
