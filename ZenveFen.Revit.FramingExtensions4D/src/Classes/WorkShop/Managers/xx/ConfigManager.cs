/*
 * Connects a configuration combo box and its Save As, Delete, Rename and Save buttons on the main
 * window to a repository of workshop drawing configurations that are kept as XML files. The first
 * constructor loads every configuration from the document's repository. The second shows only the
 * configuration of one instance. Both call InitializeConfigManager first, so the form and document
 * are set and the handlers are attached before the combo box is filled. Save As, Delete and Rename
 * write or delete files, set _defaultConfigName and call Reload, which re-reads the repository,
 * refills the list, selects that name again and refreshes the Delete button. Most steps swallow
 * exceptions, so a failure leaves the window unchanged and shows no message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Utilities.AppDomainUtils;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
   public class ConfigManager
    {
        /// <summary>
        /// Save As, Delete, Rename and the file Save set this just before they write or delete, so
        /// it can be true even when that write then fails; nothing in this class resets it.
        /// </summary>
        public bool IsAnySavedChangesInSession = false;//true when information stored to files

        /// <summary>
        /// Folder from which DeleteFile builds file paths; the instance constructor also passes it
        /// to its own repository.
        /// </summary>
        private string _path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
        /// <summary>
        /// Name that Reload tries to select again; it starts as the repository's default name and
        /// is replaced after Save As and Rename.
        /// </summary>
        private string _defaultConfigName = "";//curren config selected
        private AssemblyViewConfigRepository _repository;
        protected MainWindow _form;
        private Document _doc;
        /// <summary>
        /// When true, Save As and the file Save first require IsAllItemsUniquelyComparable to pass;
        /// if it fails, nothing is written and no message is shown.
        /// </summary>
        public bool IsSmartAssemblies = false;//true app loaded from smart assemblies
        /// <summary>
        /// Returned by GetCurentConfig only when there is no form, so without a form the result can
        /// be null if this was never set.
        /// </summary>
        public DefaultWorkShopmanager DefaultDefaultWorkShopmanager { get; set; }
        /// <summary>
        /// Set only by the instance constructor; when it is not null, Save writes to the element
        /// instead of to a file.
        /// </summary>
        protected AssemblyViewInstanceConfig _configurationInstance;
        /// <summary>
        /// Checks in order: with no form, the DefaultDefaultWorkShopmanager property; otherwise the
        /// selected combo item if it is a DefaultWorkShopmanager; otherwise, or on any exception, a
        /// new DefaultWorkShopmanager for Doc. PersistDefault relies on this.
        /// </summary>
        public   DefaultWorkShopmanager GetCurentConfig()
        {
            try
            {
                if (_form == null)
                {
                    return DefaultDefaultWorkShopmanager;
                }
                var defaultWorkShopmanager = this._form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (defaultWorkShopmanager != null)
                {
                    return defaultWorkShopmanager;
                }
            }
            catch
            { }
            return new DefaultWorkShopmanager(this.Doc);
        }
        /// <summary>
        /// Refreshes the Delete button only when the form accepts the preview of the new selection;
        /// errors are ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_form.PreviewAssemblyConfig())
                {
                    RefreshControls();
                }
            }
            catch { }
        }
        public ConfigManager(MainWindow form, Document doc, string currentConfigurationName)
        {
            // The handlers are attached before ItemsSource is set, so the preselection below
            // already raises ComboBox_SelectionChanged.
            this.InitializeConfigManager(form, doc);
            _repository = AssemblyViewConfigRepository.GetRepository(doc);
            // The list shown in the combo box is built separately from _repository.Configurations,
            // so an entry added here does not reach the repository.
            List<DefaultWorkShopmanager> configs = _repository.GetConfigBaseInfo(doc);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            //create new default configuration
            if (!_repository.Configurations.Any())
            {
                // Placeholder with no name, so an empty repository still gives one selectable
                // item; Reload names its placeholder differently.
                var configuration = new DefaultWorkShopmanager(doc);
                configs.Add(configuration);
            }
            var selectedConfiguration = _repository.GetDefaultConfig();
            //sellect configuration passed as parameter
            if (!String.IsNullOrWhiteSpace(currentConfigurationName))
            {
                try
                {
                    // First throws when no name matches; the catch keeps the repository default as
                    // the selection.
                    var tmp_configuration = _repository.Configurations.First(x => x.Item.ConfigurationName == currentConfigurationName);
                    if (tmp_configuration != null) { selectedConfiguration = tmp_configuration; }
                }
                catch { }
            }
            if (_form != null)
            {
                _form.cbConfigsA.ItemsSource = configs;
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";
                //preselect configuration..
                if (selectedConfiguration != null && selectedConfiguration.Item != null)
                {
                    // Selects the entry's Item; WPF ignores a SelectedItem that is not among the
                    // bound items, and the selection is then left as it was.
                    this._form.cbConfigsA.SelectedItem = selectedConfiguration.Item;
                }
                if (_form.cbConfigsA.Items != null && _form.cbConfigsA.Items.Count == 1)
                {
                    // With exactly one item, for example only the placeholder, that item is
                    // selected even if no preselection matched.
                    form.cbConfigsA.SelectedIndex = 0;
                }
                RefreshControls();
            }
        }
        //Added for Section boxes
        public ConfigManager(MainWindow form, Document doc, AssemblyViewInstanceConfig configurationInstance)
        {
            this.InitializeConfigManager(form, doc);
            // Builds its own repository from the folder path and the instance, instead of using
            // the shared GetRepository(doc).
            _repository = new AssemblyViewConfigRepository(_path, doc, configurationInstance);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            if (_form != null)
            {
                // The list holds only the instance's configuration, so the single-item branch
                // below always selects it.
                _form.cbConfigsA.ItemsSource = new List<DefaultWorkShopmanager>() { configurationInstance.Configuration };
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";
                //preselect configuration..
                if (configurationInstance != null && configurationInstance.Configuration != null)
                {
                    _form.cbConfigsA.SelectedItem = configurationInstance.Configuration;
                }
                if (_form.cbConfigsA.Items != null && _form.cbConfigsA.Items.Count == 1)
                {
                    form.cbConfigsA.SelectedIndex = 0;
                }
                RefreshControls();
            }
            this._configurationInstance = configurationInstance;
        }

        /// <summary>
        /// With no form, it returns before any handler is attached, so the manager can serve
        /// GetCurentConfig and PersistDefault without a window. Each construction adds its handlers
        /// again with +=.
        /// </summary>
        private void InitializeConfigManager(MainWindow form, Document doc)
        {
            this._form = form;
            this.Doc = doc;
            if (_form == null) { return; }
            form.btSaveAsA.Click += btSaveAsA_Click;
            form.btDeleteA.Click += btDelete_Click;
            form.btRenameA.Click += btRename_Click;
            form.btSaveA.Click += btSave_Click;
            form.cbConfigsA.SelectionChanged += ComboBox_SelectionChanged;
        }

        /// <summary>
        /// Keeps the Revit Document out of the XML whenever this class is serialized with
        /// XmlSerializer.
        /// </summary>
        [XmlIgnore]
        public Document Doc
        {
            get { return _doc; }
            set { _doc = value; }
        }

        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string nConfigName = null;
                DefaultWorkShopmanager configuration = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                //issue with BBox split comparison
                if (configuration != null)
                {
                    bool canBeUsableForSmartAssembliesMode = true;
                    if (IsSmartAssemblies)
                    {
                        canBeUsableForSmartAssembliesMode = configuration.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, configuration.ConfigurationName);
                    }
                    if (canBeUsableForSmartAssembliesMode)
                    {
                        var dialog = new ZenveFen.CommonControls.UI.GetValueViews.GetValue(false)
                        {
                            Title = _form.btSaveAsA.Content.ToString(),
                            labelValue = { Content = Localization.GetString("messageEnterConfigurationName") }
                        };
                        if (nConfigName != "Select Configuration")
                        {
                            // Suggests a copy name, for example "Wall A" becomes "Wall A 2".
                            dialog.tbValue.Text = configuration.ConfigurationName + " 2";
                        }
                        else
                        {
                            dialog.tbValue.Text = "Framing Configuration";
                        }
                        dialog.Owner = _form;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        var dialogResult = dialog.ShowDialog();
                        if (dialogResult.HasValue && dialogResult.Value)
                        {
                            nConfigName = dialog.tbValue.Text;
                            // The name must pass IsFileNameValid(true) and must not be the literal
                            // placeholder text.
                            if (nConfigName.IsFileNameValid(true) && nConfigName != "Select Configuration")//validate file name....
                            {
                                this.IsAnySavedChangesInSession = true;
                                // Writes the selected configuration under the new name, then reads
                                // it back and saves it again as a user configuration with a new
                                // GUID. It therefore differs from its source, and RefreshControls
                                // leaves Delete enabled for it.
                                configuration.Persist(nConfigName);
                                var cn = WorkShopmanagerBase.Get(nConfigName);
                                if (cn != null)
                                {
                                    cn.ConfigurationName = nConfigName;
                                    cn.IsPedefinedConfig = false;
                                    cn.GUID = Guid.NewGuid().ToString();
                                    cn.Persist();
                                }
                                // Reload then finds the new name and selects the copy.
                                _defaultConfigName = nConfigName;
                                this.Reload();
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Deletes the selected configuration's file and reloads; if _defaultConfigName named the
        /// deleted configuration, Reload finds no match and selects the first item. RefreshControls
        /// disables this button for predefined configurations.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configuration = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (configuration != null)
                {
                    this.IsAnySavedChangesInSession = true;
                    this.DeleteFile(configuration.ConfigurationName);
                    this.Reload();
                }
            }
            catch { }
        }
        /// <summary>
        /// Unlike the other handlers, this one has no try/catch, so an exception from the dialog or
        /// from persisting leaves this method.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var configuration = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
            if (configuration != null)
            {
                string nConfigName = null;
                var dialog = new ZenveFen.CommonControls.UI.GetValueViews.GetValue(false);
                dialog.Title = _form.btRenameA.Content.ToString();
                dialog.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                dialog.tbValue.Text = configuration.ConfigurationName + " 2";
                dialog.Owner = _form;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var dialogResult = dialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    nConfigName = dialog.tbValue.Text;
                    if (nConfigName.IsFileNameValid(true))
                    {
                        this.IsAnySavedChangesInSession = true;
                        // Persist writes under the changed name and swallows its errors; the old
                        // file is removed only when the new one can be read back, else the
                        // configuration keeps its old name and file.
                        var oldName = configuration.ConfigurationName;
                        configuration.ConfigurationName = nConfigName;
                        configuration.Persist();
                        if (WorkShopmanagerBase.Get(nConfigName) == null)
                        {
                            configuration.ConfigurationName = oldName;
                            return;
                        }
                        // When only the letter case changed, the old file is not deleted, because
                        // the new file was written to the same path on a case-insensitive file
                        // system.
                        if (!string.Equals(oldName, nConfigName, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }
                        _defaultConfigName = nConfigName;
                        this.Reload();
                    }
                }
            }

        }
        /// <summary>
        /// Routes the save: to the XML file when the manager was built from a name, or to the
        /// element when it was built from an instance.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (_configurationInstance == null)
            {
                PersistToFile();
            }
            else
            {
                PersistToElement(_configurationInstance);
            }
        }
        private void PersistToElement(AssemblyViewInstanceConfig configurationInstance)
        {
            // Writes the instance configuration onto its Revit element rather than to a file.
            AssemblyInfo.PersistAsInstance(configurationInstance.Element, configurationInstance);
        }
        /// <summary>
        /// Uses the same smart-assemblies gate as Save As, then overwrites the file under the
        /// configuration's current name.
        /// </summary>
        private void PersistToFile()
        {
            try
            {
                var configuration = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (configuration != null)
                {
                    bool canBeUsableForSmartAssembliesMode = true;
                    if (IsSmartAssemblies)
                    {
                        canBeUsableForSmartAssembliesMode = configuration.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, configuration.ConfigurationName);
                    }
                    if (canBeUsableForSmartAssembliesMode)
                    {
                        this.IsAnySavedChangesInSession = true;
                        configuration.Persist();
                    }
                }
            }
            catch { }
        }
        public void cb()
        {
        }

        public void Reload()
        {
            try
            {
                // Re-reads the configurations from storage before the list is rebuilt.
                _repository.ReLoad(true);
                List<DefaultWorkShopmanager> configs = _repository.GetConfigBaseInfo(Doc);
                if (!_repository.Configurations.Any())
                {
                    var configuration = new DefaultWorkShopmanager(Doc);
                    // With no configurations left, a named placeholder keeps the combo box from
                    // being empty.
                    configuration.ConfigurationName = "-- Select Configuration --";
                    configs.Add(configuration);
                }
                _form.cbConfigsA.ItemsSource = configs;
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";
                try
                {
                    // With a blank name, the selection is left to what WPF keeps after ItemsSource
                    // changes. For example, after Save As "Wall A 2" the copy is found and
                    // selected; a name that no longer exists falls back to index 0.
                    if (!String.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        var cfg = configs.Find(x => x.ConfigurationName == _defaultConfigName);
                        if (cfg != null)
                        { _form.cbConfigsA.SelectedItem = cfg; }
                        else
                        {
                            if (_form.cbConfigsA.Items.Count > 0)
                            {
                                _form.cbConfigsA.SelectedIndex =  0 ;
                            }
                        }
                    }
                }
                catch { }
                RefreshControls();
            }
            catch { }
        }

        /// <summary>
        /// Delete is disabled only for a predefined configuration; with no selection, or with a
        /// user configuration, it stays enabled.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                var configuration = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (configuration != null && configuration.IsPedefinedConfig )
                {
                    _form.btDeleteA.IsEnabled = false;
                }
                else
                {
                    _form.btDeleteA.IsEnabled = true;
                }
            }
            catch { }
        }

        public void DeleteFile(string fileName)
        {
            try
            {
                // For example, "Wall A" becomes "<_path>\Wall A.xml"; a failed delete is ignored.
                string path = System.IO.Path.Combine(_path, fileName) + ".xml";
                ApplicationData.DeleteFileByFullPath(path);
            }
            catch { }
        }


        /// <summary>
        /// Stores the current configuration's name as the repository default, so that the next
        /// ConfigManager built from the repository starts with that name as _defaultConfigName.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }
    }
}
