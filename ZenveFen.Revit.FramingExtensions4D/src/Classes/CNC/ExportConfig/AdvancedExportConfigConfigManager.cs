/*
 * Manages the saved advanced export configurations behind a tree configuration window. It loads
 * them from a repository in a folder derived from the configurations directory and lists them in
 * the form's combo box. The form's Save, Save As, Rename and Delete buttons write, copy, rename or
 * remove configuration files. Each successful change ends in Reload, which re-reads the
 * repository, refills the combo and selects the entry named by _defaultConfigName. The selected
 * configuration is wrapped with the filtering view models given to the constructor and bound to
 * the form, and before a save the nailer filters shown in the form are copied back into its
 * FilterRules.
 */
using System;
using System.Linq;
using System.Windows;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    using Autodesk.Revit.DB;

    using global::ZenveFen.Common.Filtering.Model;

    public static class MarkingLayerTypeUtils
    {
        /// <summary>
        /// Maps the two known marking layers to a localized caption, passing an English fallback to
        /// the lookup; any other value gets a fixed placeholder text instead of a lookup.
        /// </summary>
        public static string GetCaption(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                case MarkingLayerType.VerticalNailers_Nr1:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalNailers_Nr1", "Vertical Nailers");
                case MarkingLayerType.HorizontalNailers_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalNailers_Nr2", "Horizontal Nailers");
                default:
                    return "--No Translation--";
            }
        }

        /// <summary>
        /// Position codes follow the numeric suffix of the layer name, so a layer added to the enum
        /// without a case here shows "-".
        /// </summary>
        public static string GetPossition(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                case MarkingLayerType.VerticalNailers_Nr1:
                    return "1";
                case MarkingLayerType.HorizontalNailers_Nr2:
                    return "2";
                default:
                    return "-";
            }
        }
    }

    public class AdvancedExportConfigConfigManager : ConfigManagerBase, IConfigManagerVM<AdvancedConfigTreeWindowVM>
    {
        private DocumentContainer _docH;
        private FilteringBy3ViewModel<Element, Parameter, object> _sidingNailersFilteringVm;
        private AdvancedConfigRepository _repository;
        private AdvancedExportSettingsVisibility _advancedExportSettingsVisibilitySettings;
        /// <summary>
        /// Gate for ComboBox_SelectionChanged: while false, changes to the combo's items or
        /// selection do not rebind the form. Reload lowers it only around its own assignments and
        /// sets it back to true right after each one.
        /// </summary>
        private bool _refresh = true;
        private FilteringBy3ViewModel<Element, Parameter, object> _exteriorSheatingNailersFilteringVm;
        private FilteringBy3ViewModel<Element, Parameter, object> _interiorSheatingNailersFilteringVm;
        private FilteringBy3ViewModel<Element, Parameter, object> _exteriorSheatingFilteringVm;
        private FilteringBy3ViewModel<Element, Parameter, object> _interiorSheatingFilteringVm;

        public AdvancedExportConfigConfigManager(TreeConfigMainWindow form,
            DocumentContainer docH, string configurationsDirectory,
            FilteringBy3ViewModel<Element, Parameter, object> sidingNailersFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingNailersFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingNailersFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingFilteringVm,
            AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings)
            : base(docH.Doc, form)
        {
            _docH = docH;
            _sidingNailersFilteringVm = sidingNailersFilteringVm;
            _exteriorSheatingNailersFilteringVm = exteriorSheatingNailersFilteringVm;
            _interiorSheatingNailersFilteringVm = interiorSheatingNailersFilteringVm;
            _exteriorSheatingFilteringVm = exteriorSheatingFilteringVm;
            _interiorSheatingFilteringVm = interiorSheatingFilteringVm;
            _advancedExportSettingsVisibilitySettings = advancedExportSettingsVisibilitySettings;

            // path
            this.PathToConfigs = AdvancedConfigVM.GetPath(configurationsDirectory);

            // repository
            _repository = new AdvancedConfigRepository(this.PathToConfigs);

            // Read before the placeholder check so the placeholder can be appended to the same
            // list that becomes the combo's items.
            var list = _repository.GetConfigBaseInfo(false);

            //get default config name
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            //controls
            cbConfigs = _form.cbConfigsA;

            _form.btSaveAsA.Click += btSaveAsA_Click;
            _form.btDeleteA.Click += btDelete_Click;
            _form.btRenameA.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            //fill combo
            if (_repository.Configurations.Count() == 0)
            {
                // With no saved configurations, a placeholder named "-- Select Configuration --"
                // is written under the name SelectConfiguration and shown, so the user has an item
                // to edit. The Save handlers treat this name as not yet saved.
                var config = new AdvancedConfigVM();
                config.ConfigurationName = "-- Select Configuration --";
                config.Persist("SelectConfiguration", this.PathToConfigs);
                list.Add(config);
            }

            cbConfigs.ItemsSource = list;
            cbConfigs.DisplayMemberPath = "ConfigurationName";

            //set default config for the first opening
            var defaultConfig = _repository.GetDefaultConfig();

            // Setting SelectedItem raises SelectionChanged, which already binds the form because
            // _refresh starts true; the RefreshControls call at the end binds it once more.
            if (defaultConfig != null && defaultConfig.Item != null)
                cbConfigs.SelectedItem = defaultConfig.Item;

            if (cbConfigs.Items != null && cbConfigs.Items.Count == 1)
            {
                // With exactly one item, for example only the placeholder, it is selected even
                // when the repository names no default.
                cbConfigs.SelectedIndex = 0;
            }

            RefreshControls();
        }

        //events
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // _defaultConfigName is left unchanged, so when the deleted entry was the default,
                // Reload finds no match and selects the first item instead. Exceptions are
                // swallowed, leaving the combo as it was.
                var configVM = cbConfigs.SelectedItem as AdvancedConfigVM;

                if (configVM != null)
                {
                    this.DeleteFile(configVM.ConfigurationName);
                    this.Reload();
                }
            }
            catch { }
        }

        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = null;
                // Copies the form's filters into the selected configuration first, so the copy
                // saved under the new name includes them.
                var configVM = GetSelectedConfigAndSetFilters();

                if (configVM != null)
                {
                    GetValue getValueView = new GetValue(false);
                    getValueView.Title = _form.btSaveAsA.Content.ToString();

                    getValueView.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");

                    // The placeholder name is never proposed; "Advanced Configuration" is offered
                    // instead.
                    if (configVM.ConfigurationName != "-- Select Configuration --")
                        getValueView.tbValue.Text = configVM.ConfigurationName;
                    else
                        getValueView.tbValue.Text = "Advanced Configuration";

                    getValueView.Owner = _form;
                    getValueView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var result = getValueView.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        name = getValueView.tbValue.Text;

                        // A name that fails the file-name check or equals the placeholder name
                        // ends the handler without saving anything.
                        if (FileNameUtils.IsFileNameValid(name, true) && name != "-- Select Configuration --")
                        {
                            // The configuration is written under the new name, read back, and
                            // given that name, a fresh GUID and IsPedefinedConfig = false before
                            // being written again. The copy therefore never shares its GUID with
                            // the source and can be deleted, while the source object in the combo
                            // keeps its own name and GUID.
                            configVM.Persist(name, this.PathToConfigs);
                            var configVMSaved = AdvancedConfigVM.Get(name, this.PathToConfigs);

                            if (configVMSaved != null)
                            {
                                configVMSaved.ConfigurationName = name;
                                configVMSaved.GUID = Guid.NewGuid().ToString();
                                configVMSaved.IsPedefinedConfig = false;
                                configVMSaved.Persist("", this.PathToConfigs);
                            }

                            // Storing the new name makes Reload select the new copy.
                            _defaultConfigName = name;
                            this.Reload();
                        }
                    }
                }
            }
            catch { }
        }

        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other button handlers, this one has no try/catch, so an exception raised
            // here reaches the caller of the click event.
            var configVM = GetSelectedConfigAndSetFilters();

            if (configVM != null)
            {
                string name = null;

                GetValue getValueView = new GetValue(false);
                getValueView.Title = _form.btRenameA.Content.ToString();

                getValueView.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                getValueView.tbValue.Text = configVM.ConfigurationName;

                getValueView.Owner = _form;
                getValueView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var result = getValueView.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    name = getValueView.tbValue.Text;

                    if (FileNameUtils.IsFileNameValid(name, true))
                    {
                        // The new file is written before the old one is deleted. Persist shows
                        // its errors and does not throw them, so when the new file cannot be read
                        // back the configuration keeps its old name and file.
                        var oldName = configVM.ConfigurationName;
                        configVM.ConfigurationName = name;
                        configVM.Persist("", this.PathToConfigs);
                        if (AdvancedConfigVM.Get(name, this.PathToConfigs) == null)
                        {
                            configVM.ConfigurationName = oldName;
                            return;
                        }
                        // When the name changes only in letter case, the old name's file is not
                        // deleted, since the comparison ignores case. For any other change the old
                        // file is removed only after the new one has been read back.
                        if (!string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase))
                            this.DeleteFile(oldName);
                        _defaultConfigName = name;
                        this.Reload();
                    }
                }
            }
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AdvancedConfigVM configVM = GetSelectedConfigAndSetFilters();

                if (configVM != null)
                {
                    // A configuration still carrying the placeholder name is not overwritten;
                    // saving it opens the Save As dialog, so the user has to choose a real name.
                    if (configVM.ConfigurationName != "-- Select Configuration --")
                        configVM.Persist("", this.PathToConfigs);
                    else
                        btSaveAsA_Click(sender, e);
                }
            }
            catch { }
        }

        /// <summary>
        /// For each nailer filtering view model, writes its Filter1, Filter2 and Filter3 into slots
        /// 0, 1 and 2 of the matching FilterRules.Filters, creating FilterRules when it is null.
        /// Those three slots must already exist. Only the siding nailers and the exterior and
        /// interior sheathing nailers are copied here; the two plain sheathing filtering view
        /// models reach the form only through GetCurentConfigVM. Returns null when nothing is
        /// selected, and then all three blocks are skipped.
        /// </summary>
        private AdvancedConfigVM GetSelectedConfigAndSetFilters()
        {
            var configVM = cbConfigs.SelectedItem as AdvancedConfigVM;

            if (configVM?.SidingNailingSettings?.FilteringVM != null)
            {
                if (configVM.SidingNailingSettings.FilterRules == null)
                    configVM.SidingNailingSettings.FilterRules = new global::ZenveFen.CommonControls.Filtering.Implementations.Persistance.FilteringRules();

                configVM.SidingNailingSettings.FilterRules.Filters[0] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SidingNailingSettings.FilteringVM.Filter1);
                configVM.SidingNailingSettings.FilterRules.Filters[1] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SidingNailingSettings.FilteringVM.Filter2);
                configVM.SidingNailingSettings.FilterRules.Filters[2] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SidingNailingSettings.FilteringVM.Filter3);
            }

            if (configVM?.SheatingExteriorNailingSettings?.NailersFilteringVM != null)
            {
                if (configVM.SheatingExteriorNailingSettings.FilterRules == null)
                    configVM.SheatingExteriorNailingSettings.FilterRules = new global::ZenveFen.CommonControls.Filtering.Implementations.Persistance.FilteringRules();

                configVM.SheatingExteriorNailingSettings.FilterRules.Filters[0] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingExteriorNailingSettings.NailersFilteringVM.Filter1);
                configVM.SheatingExteriorNailingSettings.FilterRules.Filters[1] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingExteriorNailingSettings.NailersFilteringVM.Filter2);
                configVM.SheatingExteriorNailingSettings.FilterRules.Filters[2] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingExteriorNailingSettings.NailersFilteringVM.Filter3);
            }

            if (configVM?.SheatingInteriorNailingSettings?.NailersFilteringVM != null)
            {
                if (configVM.SheatingInteriorNailingSettings.FilterRules == null)
                    configVM.SheatingInteriorNailingSettings.FilterRules = new global::ZenveFen.CommonControls.Filtering.Implementations.Persistance.FilteringRules();

                configVM.SheatingInteriorNailingSettings.FilterRules.Filters[0] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingInteriorNailingSettings.NailersFilteringVM.Filter1);
                configVM.SheatingInteriorNailingSettings.FilterRules.Filters[1] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingInteriorNailingSettings.NailersFilteringVM.Filter2);
                configVM.SheatingInteriorNailingSettings.FilterRules.Filters[2] =
                    ZenveFen.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Element, Parameter>
                        .Convert(configVM.SheatingInteriorNailingSettings.NailersFilteringVM.Filter3);
            }

            return configVM;
        }

        // configs methods
        public void Reload(bool refreshForm = true)
        {
            try
            {
                // Re-reads the repository so that files written or deleted by the handlers appear
                // in the new list.
                _repository.ReLoad();

                var list = _repository.GetConfigBaseInfo(false);

                //fill combo
                if (_repository.Configurations.Count() == 0)
                {
                    // Same placeholder as in the constructor, but here it is only added to the
                    // list and not written to disk.
                    var config = new AdvancedConfigVM();
                    config.ConfigurationName = "-- Select Configuration --";
                    list.Add(config);
                }

                // With refreshForm false, the SelectionChanged raised by replacing the items does
                // not rebind the form.
                _refresh = refreshForm;
                cbConfigs.ItemsSource = list;
                _refresh = true;
                cbConfigs.DisplayMemberPath = "ConfigurationName";

                // select default config
                try
                {
                    // A blank _defaultConfigName leaves the selection to the combo. A name that
                    // matches no listed configuration, for example after its file was deleted,
                    // selects the first item. That fallback assignment runs with _refresh true, so
                    // it rebinds the form even when refreshForm is false.
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        var newConfigurationVM = list.Find(x => x.ConfigurationName == _defaultConfigName);

                        if (newConfigurationVM != null)
                        {
                            _refresh = refreshForm;
                            cbConfigs.SelectedItem = newConfigurationVM;
                            _refresh = true;
                        }
                        else if (cbConfigs.Items.Count > 0)
                            cbConfigs.SelectedIndex = 0;
                    }
                }
                catch { }

                if (refreshForm)
                    RefreshControls();
            }
            catch { }
        }

        public void RefreshControls()
        {
            try
            {
                // Binds a new tree window view model around the selected configuration, then
                // disables Delete only for predefined configurations; with nothing selected,
                // Delete stays enabled.
                _form.BindCurrentConfig(GetCurentConfigVM());

                var configVM = cbConfigs.SelectedItem as AdvancedConfigVM;

                if (configVM != null && configVM.IsPedefinedConfig)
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

        /// <summary>
        /// Never returns null. With no selection, or when the item is not an AdvancedConfigVM, a
        /// new empty configuration is returned. It is not in the combo, so the Save handlers, which
        /// read SelectedItem, do not persist edits made to it.
        /// </summary>
        public AdvancedConfigVM GetCurentConfig()
        {
            try
            {
                AdvancedConfigVM configurationVM = cbConfigs.SelectedItem as AdvancedConfigVM;

                if (configurationVM != null)
                    return configurationVM;
            }
            catch { }

            return new AdvancedConfigVM();
        }

        //events
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped while Reload holds _refresh false. RefreshControls binds the form a
                // second time and updates the Delete button for the new selection.
                if (_refresh)
                {
                    _form.BindCurrentConfig(GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch { }
        }

        /// <summary>
        /// Persits default config.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                // Stores the selected configuration's name as the repository default, which the
                // constructor reads back into _defaultConfigName on the next opening. With nothing
                // selected, the name of a new empty configuration is stored.
                this._repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;
                this._repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

        public AdvancedConfigTreeWindowVM GetCurentConfigVM()
        {
            // Builds a new wrapper on every call, combining the current configuration with the
            // five filtering view models and the visibility settings passed to the constructor.
            return new AdvancedConfigTreeWindowVM(GetCurentConfig(), _sidingNailersFilteringVm, _exteriorSheatingNailersFilteringVm,
                _interiorSheatingNailersFilteringVm, _exteriorSheatingFilteringVm, _interiorSheatingFilteringVm, _advancedExportSettingsVisibilitySettings);
        }

        public void SaveAndSetDefaultConfig()
        {
            try
            {
                // Saves first so the stored default names a configuration that exists on disk.
                // When the selection is still the placeholder, this opens the Save As dialog. If
                // the user then confirms a name, Reload has already selected the new copy before
                // its name is stored as the default.
                btSave_Click(null, null);
                this.PersistDefault();
            }
            catch { }
        }
    }
}
