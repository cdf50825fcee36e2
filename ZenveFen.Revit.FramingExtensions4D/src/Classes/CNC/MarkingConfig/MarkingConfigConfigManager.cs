/*
 * Drives the marking-configuration window: it fills the form's configuration combo box from a
 * MarkingConfigRepository in the configuration folder and handles the Save, Save As, Rename and
 * Delete buttons. The combo box selection is the shared state. On each selection change, the
 * selected config is wrapped with the visibility settings and the per-category filtering and
 * naming-part dictionaries into a MarkingConfigTreeWindowVM, which is bound to the form. Before a
 * save, GetSelectedConfigAndSetFilters copies the filter and naming-rule view models back into the
 * selected config's persisted fields. Save As, Rename and Delete then call Reload, which rereads
 * the repository and reselects the configuration named by _defaultConfigName.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    using ZenveFen.Common.Filtering.Implementations;
    using ZenveFen.Common.Filtering.Model;
    using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
    using ZenveFen.CommonControls.UI.TreeConfiguration;
    using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
    using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
    using ZenveFen.Repository.Common;
    using ZenveFen.Repository.Configuration;
    using ZenveFen.Revit.Extentions.Utilities;
    using Autodesk.Revit.DB;
    using BimCore.Models.Parameters;
    using CommonControls.UI.GetValueViews;
    using ElementExtentions;
    using Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Localization = Ac.Mui.Localization;

    public class MarkingConfigConfigManager : ConfigManagerBase, IConfigManagerVM<MarkingConfigTreeWindowVM>
    {
        private DocumentContainer _docH;

        /// <summary>
        /// Handed unchanged to every MarkingConfigTreeWindowVM built by GetCurentConfigVM, so each
        /// window view model receives this same dictionary instance.
        /// </summary>
        private Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> _filteringVmsByCategories;

        /// <summary>
        /// Like the filtering dictionary, passed as the same instance into every
        /// MarkingConfigTreeWindowVM.
        /// </summary>
        private Dictionary<MarkingUiCategory, List<ParamInfo>> _availableNamingPartsByCategories;

        /// <summary>
        /// Read by GetCurentConfigVM at each call, so assigning a new object affects only view
        /// models built afterwards.
        /// </summary>
        public MarkingConfigUISettings VisibilitySettings
        {
            get => _visibilitySettings;
            set => _visibilitySettings = value;
        }

        MarkingConfigUISettings _visibilitySettings;

        MarkingConfigRepository _repository;
        /// <summary>
        /// When false, ComboBox_SelectionChanged skips rebinding the form. Reload sets it to false
        /// only around its own ItemsSource and SelectedItem assignments, and restores it to true
        /// right after.
        /// </summary>
        private bool _refresh = true;

        public
            MarkingConfigConfigManager(TreeConfigMainWindow form, 
                                        DocumentContainer docH, 
                                        MarkingConfigUISettings visibilitySettings, 
                                        string parentConfigDirectory, 
                                        Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> filteringVmsByCategories,
                                        Dictionary<MarkingUiCategory, List<ParamInfo>> availableNamingPartsByCategories) : base(docH.Doc, form)
        {
            _docH = docH;
            _filteringVmsByCategories = filteringVmsByCategories;
            _availableNamingPartsByCategories = availableNamingPartsByCategories;
            //save current visibilitySettings
            this.VisibilitySettings = visibilitySettings;

            // Set before the repository is created, because the repository and every Persist call
            // below use this folder.
            this.PathToConfigs = MarkingConfigVM.GetPath(parentConfigDirectory);

            //initialize config managers
            _repository = new MarkingConfigRepository(PathToConfigs);

            //setup combobox
            var rawConfigs = _repository.GetConfigBaseInfo(false);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            cbConfigs = _form.cbConfigsA;
            //observe form events
            _form.btSaveAsA.Click += btSaveAsA_Click;
            _form.btDeleteA.Click += btDelete_Click;
            _form.btRenameA.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            // With an empty folder, a predefined "Default Configuration" is written to disk and
            // added to the list, so the combo box has an entry to select on first open.
            if (!_repository.Configurations.Any())
            {
                var newConfigVm = new MarkingConfigVM();
                newConfigVm.IsPedefinedConfig = true;
                newConfigVm.ConfigurationName = "Default Configuration";
                newConfigVm.Persist("Default Configuration", this.PathToConfigs);
                rawConfigs.Add(newConfigVm);
            }

            cbConfigs.ItemsSource = rawConfigs;
            cbConfigs.DisplayMemberPath = nameof(MarkingConfigVM.ConfigurationName);

            //choose default configuration
            var defaultConfigInfo = _repository.GetDefaultConfig();

            // Selecting by item only takes effect when Item matches one of the entries in
            // rawConfigs.
            if (defaultConfigInfo != null && defaultConfigInfo.Item != null)
            {
                cbConfigs.SelectedItem = defaultConfigInfo.Item;
            }

            //select first item if we have only default configuration
            if (cbConfigs.Items != null && cbConfigs.Items.Count == 1)
            {
                // A single entry, such as the default created above, is selected even without a
                // stored default. With several entries and no stored default, nothing is selected
                // and GetCurentConfig falls back to an empty MarkingConfigVM.
                cbConfigs.SelectedIndex = 0;
            }

            // Runs once more after the selection so the Delete button state matches the selected
            // config even if no SelectionChanged was raised.
            RefreshControls();
        }

        /// <summary>
        /// Saves the selected configuration, with its current UI edits, under a new name chosen in
        /// a GetValue dialog. The three reserved names are neither offered as starting text nor
        /// accepted. A rejected name or a cancelled dialog writes nothing, and exceptions are
        /// caught and dropped without a message.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string newName = null;
                var config = GetSelectedConfigAndSetFilters();
                if (config != null)
                {
                    var uiGetValue = new GetValue(false);
                    uiGetValue.Title = _form.btSaveAsA.Content.ToString();
                    uiGetValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                  
                    // Example: with "Walls A" selected the box starts with "Walls A"; with
                    // "Default Configuration" selected it starts with "Marking Configuration".
                    if (config.ConfigurationName != "-- Select Configuration --" && config.ConfigurationName != "Default Configuration" && config.ConfigurationName != "DefaultConfiguration")
                    {
                        uiGetValue.tbValue.Text = config.ConfigurationName;
                    }
                    else
                    {
                        uiGetValue.tbValue.Text = "Marking Configuration";
                    }

                    uiGetValue.Owner = this._form;
                    uiGetValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var result = uiGetValue.ShowDialog();
                    if (result != null && result.Value)
                    {
                        newName = uiGetValue.tbValue.Text;
                        // The name must be a valid file name because it is passed to Persist with
                        // the config folder, and the placeholder and default names are refused for
                        // the copy.
                        if (FileNameUtils.IsFileNameValid(newName, true) && newName != "-- Select Configuration --" && newName != "Default Configuration" && newName != "DefaultConfiguration")
                        {
                            config.Persist(newName, this.PathToConfigs);

                            // The copy is read back and given a new GUID and IsPedefinedConfig
                            // false, then written again. This makes it differ from its source and
                            // lets RefreshControls enable Delete for it. If Get returns null, the
                            // copy stays as first written.
                            var configVm = MarkingConfigVM.Get(newName, PathToConfigs);
                            if (configVm != null)
                            {
                                configVm.ConfigurationName = newName;
                                configVm.GUID = Guid.NewGuid().ToString();
                                configVm.IsPedefinedConfig = false;
                                configVm.Persist(string.Empty, PathToConfigs);
                            }
                            // The new name becomes the one Reload reselects; Reload rebinds the
                            // form to the reloaded object.
                            _defaultConfigName = newName;
                            Reload();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the selected configuration by name and reloads. Since _defaultConfigName is left
        /// unchanged, when the deleted config was the remembered one Reload finds no match and
        /// selects the first remaining entry.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MarkingConfigVM config = this.cbConfigs.SelectedItem as MarkingConfigVM;
                if (config != null)
                {
                    DeleteFile(config.ConfigurationName);
                    Reload();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames the selected configuration, carrying its current UI edits into the file under
        /// the new name.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var config = GetSelectedConfigAndSetFilters();
            if (config != null)
            {
                string newName = null;
                var uiGetValue = new GetValue(false);
                uiGetValue.Title = _form.btRenameA.Content.ToString();
                uiGetValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                uiGetValue.tbValue.Text = config.ConfigurationName;

                uiGetValue.Owner = this._form;
                uiGetValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var result = uiGetValue.ShowDialog();
                if (result != null && result.Value)
                {
                    newName = uiGetValue.tbValue.Text;
                    // Only file-name validity is checked here; the reserved names are accepted.
                    if (FileNameUtils.IsFileNameValid(newName, true))
                    {
                        // The new file is written before the old one is deleted. Persist shows
                        // its errors and does not throw them, so when the new file cannot be read
                        // back the configuration keeps its old name and file.
                        var oldName = config.ConfigurationName;
                        config.ConfigurationName = newName;
                        config.Persist(string.Empty, this.PathToConfigs);
                        if (MarkingConfigVM.Get(newName, PathToConfigs) == null)
                        {
                            config.ConfigurationName = oldName;
                            return;
                        }
                        // The comparison ignores case so that a case-only rename, for example
                        // "walls" to "Walls", does not delete the file just written, which on a
                        // case-insensitive file system is the same file.
                        if (!string.Equals(oldName, newName, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }
                        _defaultConfigName = newName;
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected configuration in place after copying in the UI edits. A config still
        /// named "-- Select Configuration --" is sent to Save As so a name is chosen first. Nothing
        /// is reloaded here, so the list and the selection stay as they are.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configVm = GetSelectedConfigAndSetFilters();
                if (configVm != null)
                {
                    if (configVm.ConfigurationName != "-- Select Configuration --")
                    {
                        configVm.Persist(string.Empty, this.PathToConfigs);
                    }
                    else
                    {
                        this.btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the editing state of the selected config's view models into its persisted fields
        /// and returns the config, or returns null when nothing is selected. Every save path calls
        /// this before Persist so that unsaved UI edits are written.
        /// </summary>
        private MarkingConfigVM GetSelectedConfigAndSetFilters()
        {
            var config = cbConfigs.SelectedItem as MarkingConfigVM;
            if (config == null)
            {
                return null;
            }
            // Indexes 0 to 2 need FilterRules.Filters to hold at least three entries, one for each
            // of Filter1 to Filter3. A missing FilterRules is created first.
            if ((config?.FilteringVM) != null)
            {
                //column 1
                if (config.FilterRules == null)
                {
                    config.FilterRules = new FilteringRules();
                }

                config.FilterRules.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringVM.Filter1);
                config.FilterRules.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringVM.Filter2);
                config.FilterRules.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringVM.Filter3);
            }

            // The same three-slot copy, made for the details filter into FilterDetailsRules.
            if ((config?.FilteringDetailsVM) != null)
            {
                if (config.FilterDetailsRules == null)
                {
                    config.FilterDetailsRules = new FilteringRules();
                }
                config.FilterDetailsRules.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringDetailsVM.Filter1);
                config.FilterDetailsRules.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringDetailsVM.Filter2);
                config.FilterDetailsRules.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(config.FilteringDetailsVM.Filter3);
            }

            // From here on config is dereferenced without a null check; with nothing selected
            // this method has already returned null.
            config.FrameMarkingRules.FrameNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.FrameMarkingRules?.FrameNamingRuleVM, config.FrameMarkingRules.FrameNamingRule);
            // Each naming rule is rebuilt from its view model plus the current rule and assigned
            // back. The ?. only makes the view-model argument null; FrameMarkingRules and the
            // other rule groups are dereferenced directly and must be non-null.
            config.FrameMarkingRules.MarkNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.FrameMarkingRules?.MarkNamingRuleVM, config.FrameMarkingRules.MarkNamingRule);
            config.FrameMarkingRules.ComponentNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.FrameMarkingRules?.ComponentNamingRuleVM, config.FrameMarkingRules.ComponentNamingRule);
            config.FrameMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.FrameMarkingRules?.MaterialNamingRuleVM, config.FrameMarkingRules.MaterialNamingRule);

            // Plates, studs and wooden details each hold material, member type id and member type
            // rules, all updated the same way.
            config.PlatesMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.PlatesMarkingRules?.MaterialNamingRuleVM, config.PlatesMarkingRules.MaterialNamingRule);
            config.PlatesMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.PlatesMarkingRules?.MemberTypeIdNamingRuleVM, config.PlatesMarkingRules.MemberTypeIdNamingRule);
            config.PlatesMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.PlatesMarkingRules?.MemberTypeNamingRuleVM, config.PlatesMarkingRules.MemberTypeNamingRule);

            config.StudsMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.StudsMarkingRules?.MaterialNamingRuleVM, config.StudsMarkingRules.MaterialNamingRule);
            config.StudsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.StudsMarkingRules?.MemberTypeIdNamingRuleVM, config.StudsMarkingRules.MemberTypeIdNamingRule);
            config.StudsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.StudsMarkingRules?.MemberTypeNamingRuleVM, config.StudsMarkingRules.MemberTypeNamingRule);

            config.WoodenDetailsMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.WoodenDetailsMarkingRules?.MaterialNamingRuleVM, config.WoodenDetailsMarkingRules.MaterialNamingRule);
            config.WoodenDetailsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.WoodenDetailsMarkingRules?.MemberTypeIdNamingRuleVM, config.WoodenDetailsMarkingRules.MemberTypeIdNamingRule);
            config.WoodenDetailsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config?.WoodenDetailsMarkingRules?.MemberTypeNamingRuleVM, config.WoodenDetailsMarkingRules.MemberTypeNamingRule);

            return config;
        }


        /// <summary>
        /// refreshForm=false replaces the list without rebinding the form; it is applied through
        /// _refresh, which SelectionChanged checks.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                // Rereads the folder so the list reflects files written or deleted just before.
                _repository.ReLoad();
                var rawConfigs = _repository.GetConfigBaseInfo(false);
                // Unlike the constructor, this fallback default is only added to the list and is
                // not persisted.
                if (_repository.Configurations.Count() == 0)
                {
                    var newConfigVm = new MarkingConfigVM();
                    newConfigVm.IsPedefinedConfig = true;
                    newConfigVm.ConfigurationName = "Default Configuration";
                    rawConfigs.Add(newConfigVm);
                }
                // Any user selection change after this line rebinds again, because _refresh is set
                // back to true at once.
                _refresh = refreshForm;
                cbConfigs.ItemsSource = rawConfigs;
                _refresh = true;
                cbConfigs.DisplayMemberPath = nameof(MarkingConfigVM.ConfigurationName);

                //choose default configuration
                try
                {
                    // Example: after a rename to "B", _defaultConfigName is "B" and that entry is
                    // reselected; after deleting "B", nothing matches and index 0 is chosen. With
                    // no remembered name, the selection is left to the combo box.
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        var found = rawConfigs.Find(x => x.ConfigurationName == _defaultConfigName);
                        if (found != null)
                        {
                            _refresh = refreshForm;
                            cbConfigs.SelectedItem = found;
                            _refresh = true;
                        }
                        else if (cbConfigs.Items.Count > 0)
                        {
                            // This assignment is not wrapped in the _refresh toggle, so it rebinds
                            // the form even when refreshForm is false.
                            cbConfigs.SelectedIndex = 0;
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
            catch
            {
            }
        }

        /// <summary>
        /// Refresh dependant UI elements
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                this._form.BindCurrentConfig(this.GetCurentConfigVM());
                MarkingConfigVM config = this.cbConfigs.SelectedItem as MarkingConfigVM;
                // Predefined configurations, such as the generated default, cannot be deleted from
                // the form. With nothing selected, Delete stays enabled and btDelete_Click then
                // does nothing.
                if (config != null && config.IsPedefinedConfig == true)
                {
                    this._form.btDeleteA.IsEnabled = false;
                }
                else
                {
                    this._form.btDeleteA.IsEnabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Never returns null. With no selection, or a selected item that is not a MarkingConfigVM,
        /// it returns a new empty MarkingConfigVM; that object is not in the list, and the Save
        /// buttons, which read the combo box directly, do not save it.
        /// </summary>
        public MarkingConfigVM GetCurentConfig()
        {
            try
            {
                if (cbConfigs.SelectedItem is MarkingConfigVM selectedConfig)
                {
                    return selectedConfig;
                }
            }
            catch
            {
            }
            //in case something is wrong
            return new MarkingConfigVM();
        }

        /// <summary>
        /// Ignored while Reload has _refresh set to false. RefreshControls binds the form once more
        /// and updates the Delete button.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // redfine binding relationship
                if (this._refresh == true)
                {
                    this._form.BindCurrentConfig(this.GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the selected config's name as the repository default, which the constructor reads
        /// back into _defaultConfigName. With nothing selected, the stored name comes from an empty
        /// MarkingConfigVM.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                this._repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;
                this._repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
        }


        /// <summary>
        /// A new wrapper is built on each call. The dictionaries and visibility settings are the
        /// same instances every time; only the selected config changes.
        /// </summary>
        public MarkingConfigTreeWindowVM GetCurentConfigVM()
        {
            return new MarkingConfigTreeWindowVM(GetCurentConfig(), this.VisibilitySettings, _filteringVmsByCategories, _availableNamingPartsByCategories);
        }

        /// <summary>
        /// Save runs first so the edits are on disk before the name is recorded. When the selection
        /// is the placeholder, Save opens Save As, whose Reload selects the new copy, so that
        /// copy's name becomes the default.
        /// </summary>
        public void SaveAndSetDefaultConfig()
        {
            try
            {
                this.btSave_Click(null, null);     //persist ultimate settings
                this.PersistDefault();
            }
            catch
            {
            }
        }
    }
}
