/*
 * Loads the export configurations from the configuration folder, shows them in the persistence
 * control's combo box and handles the Save, Save As, Rename and Delete buttons. Before a
 * configuration is shown, the constructor and Reload give it the current document and fill its
 * parameter lists. Each button writes or removes the XML file and the folder named after the
 * configuration, then calls Reload. Reload reads the repository again and selects the entry named
 * by _defaultConfigName. The _refresh flag lets Reload change the selection without
 * SelectionChanged refreshing the button states.
 */
using Ac.Mui;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.CncWood.ExporterConfiguration.ExportConfigurationPersistance;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ZenveFen.CncWood.ExporterConfiguration
{
    public class ExportConfigManager : IConfigManagerVM<ExportConfiguration>
    {
        public ExportConfigPersistanceControl _configPersistanceControl;
        public DocumentContainer DocH;

        public ComboBox cbConfigs;
        private string _pathToConfigs;
        private ExportConfigRepository _repository;

        public string PathToConfigs
        {
            get { return _pathToConfigs; }
            set { _pathToConfigs = value; }
        }

        /// <summary>
        /// Name that Reload selects after it rebuilds the list. The constructor sets it from the
        /// repository's stored default, and Save As and Rename set it to the new name.
        /// </summary>
        public string _defaultConfigName = "";

        /// <summary>
        /// While false, ComboBox_SelectionChanged skips RefreshControls. Reload sets it to its
        /// refreshForm argument around its own ItemsSource and SelectedItem changes, then sets it
        /// back to true.
        /// </summary>
        private bool _refresh = true;

        public ExportConfigManager(ExportConfigPersistanceControl form, DocumentContainer docH)
        {
            DocH = docH;
            _configPersistanceControl = form;

            PathToConfigs = ExportConfigRepository.GetPath();
            _repository = new ExportConfigRepository(PathToConfigs);

            var Configurations = _repository.GetConfigBaseInfo();
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            cbConfigs = form.cbConfigs;
            _configPersistanceControl.btSaveAs.Click += btSaveAsA_Click;
            _configPersistanceControl.btDelete.Click += btDelete_Click;
            _configPersistanceControl.btRename.Click += btRename_Click;
            _configPersistanceControl.btSave.Click += btSave_Click;

            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;
            // With no files on disk, a predefined "Default Configuration" is created and added to
            // the list. A failed Persist is ignored, so the combo box still gets one entry.
            if (_repository.Configurations.Count() == 0)
            {
                var defaultConfig = new ExportConfiguration();
                defaultConfig.IsPredefinedConfig = true;
                defaultConfig.ConfigurationName = "Default Configuration";
                try { defaultConfig.Persist("Default Configuration"); } catch { }
                Configurations.Add(defaultConfig);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(Configurations))
            {
                // Makes sure the missing-parameters warning appears at most once per pass, even
                // when several configurations have no project information parameters.
                bool alreadyShowed = false;
                foreach (var configuration in Configurations)
                {
                    // Each configuration needs the document and its Doc before the Fill calls,
                    // because they read the document's parameters.
                    configuration.DocH = docH;
                    configuration.ProjectInfo.FillAvailableParametersFromProjectInfo(docH.Doc);
                    if (alreadyShowed == false && CollectionUtils.IsNullOrEmptyIList(configuration.ProjectInfo.AvailableParameters))
                    {
                        MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning, true);
                        alreadyShowed = true;
                    }
                    configuration.AssemblyStationConfig.Doc = docH.Doc;
                    configuration.AssemblyStationConfig.FillAvailableFileJoinedFileNameParameters(docH.Doc);

                    configuration.FrameElementsConfig.Doc = docH.Doc;
                    configuration.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(docH.Doc);
                }
            }
            cbConfigs.ItemsSource = Configurations;
            cbConfigs.DisplayMemberPath = "ConfigurationName";

            // The stored default name picks the selection. A list with exactly one item is
            // selected whatever its name.
            var defaultConfig1 = _repository.GetDefaultConfig();
            if (defaultConfig1 != null && defaultConfig1.Item != null)
            {
                cbConfigs.SelectedItem = defaultConfig1.Item;
            }
            if (cbConfigs.Items != null && cbConfigs.Items.Count == 1)
            {
                cbConfigs.SelectedIndex = 0;
            }
            // Sets the Delete button for the first selection, because SelectionChanged may fire
            // before this point or not at all.
            RefreshControls();
        }

        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string savedName = null;
                var configToSave = cbConfigs.SelectedItem as ExportConfiguration;
                if (configToSave != null)
                {
                    GetValue dlg = new GetValue(false);
                    dlg.Title = _configPersistanceControl.btSaveAs.Content.ToString();

                    dlg.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    // The placeholder and default names are not offered as the suggestion; "Export
                    // Configuration" is offered instead.
                    if (configToSave.ConfigurationName != "-- Select Configuration --" && configToSave.ConfigurationName != "Default Configuration" && configToSave.ConfigurationName != "DefaultConfiguration")
                    {
                        dlg.tbValue.Text = configToSave.ConfigurationName;
                    }
                    else
                    {
                        dlg.tbValue.Text = "Export Configuration";
                    }
                    dlg.Owner = _configPersistanceControl.ParentWindow;
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var result = dlg.ShowDialog();
                    if (result.HasValue == true && result.Value == true)
                    {
                        savedName = dlg.tbValue.Text;
                        // The name must be a valid file name and must not be one of the
                        // placeholder or default names; otherwise nothing is saved.
                        if (FileNameUtils.IsFileNameValid(savedName, true) &&
                            savedName != "-- Select Configuration --" && savedName != "Default Configuration" && savedName != "DefaultConfiguration")
                        {
                            configToSave.Persist(savedName);

                            // Reads the saved XML back from disk by name, so the following changes
                            // apply to the stored copy and not to the selected item.
                            var savedConfiguration = ExportConfigRepository.Get(savedName);
                            if (savedConfiguration != null)
                            {
                                try
                                {
                                    // Folder names drop spaces: "My Config" gives the folder
                                    // PathToConfigs\MyConfig. A failed copy is ignored and the XML
                                    // is still updated.
                                    var currentFolderConfigName = Path.Combine(PathToConfigs, savedConfiguration.ConfigurationName.Replace(" ", ""));
                                    var saveData = Path.Combine(PathToConfigs, savedName.Replace(" ", ""));
                                    InputOutputUtilities.CopyDirectoryAndSubDirectories(currentFolderConfigName, saveData, true, "*.*");
                                }
                                catch
                                {
                                }
                                savedConfiguration.ConfigurationName = savedName;
                                savedConfiguration.GUID = Guid.NewGuid().ToString();
                                savedConfiguration.IsPredefinedConfig = false;
                                // The copy gets a fresh GUID and loses its predefined flag, so
                                // Delete is allowed on it.
                                savedConfiguration.Persist("");
                            }
                            _defaultConfigName = savedName;
                            // Reload(false) selects the new name without calling RefreshControls.
                            Reload(false);
                        }
                    }
                }
            }
            catch { }
        }

        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = cbConfigs.SelectedItem as ExportConfiguration;
                if (config != null)
                {
                    // _defaultConfigName is left unchanged. If it named the deleted entry, Reload
                    // selects index 0.
                    DeleteFile(config.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike the other handlers this one has no outer try, so exceptions from the dialog or
        /// from Persist reach the caller.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var configToSave = cbConfigs.SelectedItem as ExportConfiguration;
            if (configToSave != null)
            {
                string savedName = null;
                GetValue dlg = new GetValue(false);
                dlg.Title = _configPersistanceControl.btRename.Content.ToString();
                dlg.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                dlg.tbValue.Text = configToSave.ConfigurationName;
                dlg.Owner = _configPersistanceControl.ParentWindow;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                if (dlg.ShowDialog() == true)
                {
                    savedName = dlg.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(savedName, true))
                    {
                        var currentFolderConfigName = Path.Combine(PathToConfigs, configToSave.ConfigurationName.Replace(" ", ""));
                        var saveData = Path.Combine(PathToConfigs, savedName.Replace(" ", ""));
                        // Names that differ only in case or spaces map to the same folder. For
                        // example, "My Config" and "myconfig" both give MyConfig, and then nothing
                        // is copied.
                        bool sameFolder = string.Equals(currentFolderConfigName, saveData, StringComparison.OrdinalIgnoreCase);
                        try
                        {
                            if (!sameFolder)
                            {
                                InputOutputUtilities.CopyDirectoryAndSubDirectories(currentFolderConfigName, saveData, true, "*.*");
                            }
                        }
                        catch
                        {
                            // If the copy fails, the handler returns before deleting anything, so
                            // the old files stay in place.
                            return;
                        }
                        // With the same folder, only the old XML is deleted and the folder is
                        // kept. Otherwise DeleteFile removes both the old XML and the old folder
                        // after the copy.
                        if (sameFolder)
                        {
                            AppDomainUtils.ApplicationData.DeleteFileByFullPath(Path.Combine(PathToConfigs, configToSave.ConfigurationName) + ".xml");
                        }
                        else
                        {
                            DeleteFile(configToSave.ConfigurationName);
                        }
                        configToSave.ConfigurationName = savedName;
                        configToSave.Persist("");
                        _defaultConfigName = savedName;
                        Reload(false);
                    }
                }
            }
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configToSave = cbConfigs.SelectedItem as ExportConfiguration;
                if (configToSave != null)
                {
                    // The placeholder entry cannot be saved under its own name, so it goes through
                    // the Save As dialog instead.
                    if (configToSave.ConfigurationName != "-- Select Configuration --")
                    {
                        configToSave.Persist("");
                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// refreshForm false keeps the Delete button state as it was, both during the selection
        /// change and at the end.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                var Configurations = _repository.GetConfigBaseInfo();

                if (_repository.Configurations.Count() == 0)
                {
                    // This default is only added to the list and is not persisted here, unlike in
                    // the constructor.
                    var defaultConfig = new ExportConfiguration();
                    defaultConfig.IsPredefinedConfig = true;
                    defaultConfig.ConfigurationName = "Default Configuration";
                    Configurations.Add(defaultConfig);
                }

                // Setting ItemsSource can raise SelectionChanged, so the flag is set first to
                // follow refreshForm.
                _refresh = refreshForm;
                if (!CollectionUtils.IsNullOrEmptyIList(Configurations))
                {
                    bool alreadyShowed = false;
                    foreach (var configuration in Configurations)
                    {
                        configuration.DocH = DocH;
                        configuration.ProjectInfo.FillAvailableParametersFromProjectInfo(DocH.Doc);
                        if (alreadyShowed == false && CollectionUtils.IsNullOrEmptyIList(configuration.ProjectInfo.AvailableParameters))
                        {
                            MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning, true);
                            alreadyShowed = true;
                        }
                        configuration.AssemblyStationConfig.Doc = DocH.Doc;
                        configuration.AssemblyStationConfig.FillAvailableFileJoinedFileNameParameters(DocH.Doc);

                        configuration.FrameElementsConfig.Doc = DocH.Doc;
                        configuration.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(DocH.Doc);
                    }
                }
                cbConfigs.ItemsSource = Configurations;
                _refresh = true;
                cbConfigs.DisplayMemberPath = "ConfigurationName";

                try
                {
                    // A blank _defaultConfigName leaves the selection to the combo box. A name
                    // that is not in the list selects index 0.
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        var config = Configurations.Find(x => x.ConfigurationName == _defaultConfigName);
                        if (config != null)
                        {
                            _refresh = refreshForm;
                            cbConfigs.SelectedItem = config;
                            _refresh = true;
                        }
                        else
                        {
                            if (cbConfigs.Items.Count > 0)
                            {
                                cbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch
                {
                }
                if (refreshForm)
                {
                    RefreshControls();
                }
            }
            catch { }
        }

        /// <summary>
        /// Delete is disabled only when the selected configuration is predefined. With no selection
        /// it stays enabled.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                var config = cbConfigs.SelectedItem as ExportConfiguration;
                if (config != null && config.IsPredefinedConfig == true)
                {
                    _configPersistanceControl.btDelete.IsEnabled = false;
                }
                else
                {
                    _configPersistanceControl.btDelete.IsEnabled = true;
                }
            }
            catch { }
        }

        public ExportConfiguration GetCurentConfig()
        {
            try
            {
                ExportConfiguration currentConfiguration = cbConfigs.SelectedItem as ExportConfiguration;
                if (currentConfiguration != null)
                {
                    return currentConfiguration;
                }
            }
            catch { }
            // Never returns null: with no selection the caller gets a new, unsaved
            // ExportConfiguration.
            return new ExportConfiguration();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh)
                {
                    RefreshControls();
                }
            }
            catch { }
        }

        public ExportConfiguration GetCurentConfigVM()
        {
            return GetCurentConfig();
        }

        public void PersistDefault()
        {
            try
            {
                // With no selection, the name of a new ExportConfiguration is what gets stored as
                // the default.
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            { }
        }

        public void SaveAndSetDefaultConfig()
        {
            try
            {
                // Saves first and then records the selection as the default. Passing null sender
                // and args is fine, because btSave_Click passes them on to Save As unchanged.
                btSave_Click(null, null);
                PersistDefault();
            }
            catch { }
        }

        public void DeleteFile(string fileName)
        {
            try
            {
                // The XML path keeps spaces but the folder drops them: "My Config" removes "My
                // Config.xml" and the folder "MyConfig". If the file delete throws, the folder is
                // not removed.
                AppDomainUtils.ApplicationData.DeleteFileByFullPath(Path.Combine(PathToConfigs, fileName) + ".xml");
                InputOutputUtilities.DeleteDirectory(Path.Combine(PathToConfigs, fileName.Replace(" ", "")));
            }
            catch { }
        }
    }
}
