/*
 * Drives the configuration combo box and its Save As, Delete, Rename and Save buttons for assembly
 * workshop settings on the tree configuration window. The first constructor loads stored
 * configurations from the repository, seeding one when none exist, then wires the controls and
 * picks the first selection. The second edits a list the caller passes in and hides the buttons.
 * Each button handler writes through the selected settings object or the base DeleteFile. Reload
 * then rebuilds the list and reselects _defaultConfigName. Every list passes through
 * InitDimensionTypes before binding.
 */
using Ac.Mui;
using ZenveFen.Common.Model;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DW = ZenveFen.CommonControls.UI.GetValueViews.GetValue;
using UserControl = System.Windows.Controls.UserControl;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class ConfigManagerWorkShop : ConfigManagerBase, IConfigManagerVM<SmartAssembliesTreeWindowVM>
    {
        AssemblyWorkshopConfigRepository _repository;
        bool isInstanceConfiguration;


        /// <summary>
        /// When activateConfiguration names a stored configuration, that configuration replaces the
        /// repository default as the first selection. An unknown name makes First throw, the catch
        /// absorbs it, and the default stays.
        /// </summary>
        public ConfigManagerWorkShop(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : base(doc, form)
        {
            PathToConfigs = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
            _repository = AssemblyWorkshopConfigRepository.GetRepository();
            List<SmartAssembliesSettingsVM> items = _repository.GetConfigBaseInfo();
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            // Check Default Config, if empty Load from Local resources; 
            DeserializedObjectFromFile<SmartAssembliesSettingsVM> defaultConfig;
            // With nothing stored, the example file from the component library's Metric folder is
            // persisted and added. If it can't be read, an empty configuration is persisted as
            // SelectConfiguration and listed under a placeholder name.
            if (_repository.Configurations.Count() == 0)
            {
                string exampleConfigPath = System.IO.Path.Combine(
                    System.IO.Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"), "Example ConfigurationD.xml");
                var dimensionConfigurations = ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), exampleConfigPath) as SmartAssembliesSettingsVM;
                if (dimensionConfigurations != null)
                {
                    dimensionConfigurations.Persist("");
                }
                else
                {
                    dimensionConfigurations = new SmartAssembliesSettingsVM();
                    dimensionConfigurations.Persist(
                        "SelectConfiguration");
                    // The display name is set after Persist, so it changes only the in-memory
                    // entry shown in the list.
                    dimensionConfigurations.ConfigurationName =
                        "-- Select Configuration --";

                }
                items.Add(dimensionConfigurations);
            }
            // cbConfigs is taken from the form inside this call, so every selection step below
            // depends on it running first.
            InitConfigManagerWorkShop(items); // Set All comboBox Templates
            defaultConfig = _repository.GetDefaultConfig();

            if (!string.IsNullOrWhiteSpace(activateConfiguration))
            {
                try
                {
                    var ac = _repository.Configurations
                                .First(x => x.Item.ConfigurationName == activateConfiguration);   // select first with names
                    if (ac != null)
                    {
                        defaultConfig = ac;
                    }
                }
                catch { }

            }

            if (defaultConfig != null && defaultConfig.Item != null)
            {
                cbConfigs.SelectedItem = defaultConfig.Item;
            }
            // A list with a single entry, such as the lone placeholder, gets that entry selected
            // by index, whatever the default lookup found.
            if (cbConfigs.Items != null && cbConfigs.Items.Count == 1)
            {
                cbConfigs.SelectedIndex = 0;
            }
            RefreshControls();
        }




        /// <summary>
        /// Edits a caller-supplied list without reading the repository's configurations.
        /// activeConfigIndex must be a valid index, or the indexer throws out of the constructor.
        /// isInstanceConfiguration later turns SaveAndSetDefaultConfig into a no-op.
        /// </summary>
        public ConfigManagerWorkShop(TreeConfigMainWindow form, Document doc, List<SmartAssembliesSettingsVM> configurations, int activeConfigIndex)
            : base(doc, form)
        {
            // Instanse configurator 
            isInstanceConfiguration = true;
            PathToConfigs = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
            _repository = AssemblyWorkshopConfigRepository.GetRepository();
            _defaultConfigName = configurations[activeConfigIndex].ConfigurationName;
            InitConfigManagerWorkShop(configurations); // Set All comboBox Templates


            cbConfigs.SelectedIndex = activeConfigIndex;
            RefreshControls();
            // Hiding the buttons keeps this in-memory list from being saved, renamed or deleted as
            // files from this window.
            SetButtonVisibility(Visibility.Hidden);

        }

        private void SetButtonVisibility(Visibility visibility)
        {
            _form.btSaveAsA.Visibility = visibility;
            _form.btDeleteA.Visibility = visibility;
            _form.btRenameA.Visibility = visibility;
            _form.btSaveA.Visibility = visibility;
        }

        /// <summary>
        /// Handlers are attached with +=, so running this twice on one form would fire each button
        /// handler twice; here only the constructors call it.
        /// </summary>
        public void InitConfigManagerWorkShop(List<SmartAssembliesSettingsVM> items)
        {
            cbConfigs = _form.cbConfigsA;
            _form.btSaveAsA.Click += new RoutedEventHandler(btSaveAsA_Click);
            _form.btDeleteA.Click += new RoutedEventHandler(btDelete_Click);
            _form.btRenameA.Click += new RoutedEventHandler(btRename_Click);
            _form.btSaveA.Click += new RoutedEventHandler(btSave_Click);
            cbConfigs.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);

            InitDimensionTypes(items, _doc);

            // ItemsSource is assigned after InitDimensionTypes, so the bound items already carry
            // their type lists and callbacks.
            cbConfigs.ItemsSource = items;
            cbConfigs.DisplayMemberPath = "ConfigurationName";
        }


        #region InitDimentionTypes


        /// <summary>
        /// Fills each configuration's dimension, total dimension and text note type choices from
        /// the project. It also loads smart dimension and rebar templates from the repository. It
        /// then disables the total-dimension priority row and links the smart-dimension combo with
        /// the priority list both ways. An exception in one pass abandons all later passes for
        /// every configuration. Only the callback wiring is guarded per configuration.
        /// </summary>
        public static void InitDimensionTypes(List<SmartAssembliesSettingsVM> configurations, Document doc)
        {
            // Dimension Types comboBoxes
            // Dimension Types comboBoxes
            List<ElementAndIdAndName> tnt;
            List<ElementAndIdAndName> dts;
            List<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsTemplates;

            // The project and repository are queried once, and all configurations share those
            // lists.
            try
            {
                dts = DimensionTypeConfigItem.GetAllDimensionTypesInProject(doc);
                tnt = DimensionTypeConfigItem.GetAllTextNoteTypesInProject(doc);
                smartDimensionsTemplates =
                    SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations();

                configurations.ForEach(x => { x.DimesnionPrioritys.DimensionTextNoteType.SetAllTemplates<TextNoteType>(doc, tnt); });
                configurations.ForEach(x => { x.CommonDimensionType.SetAllTemplates<DimensionType>(doc, dts); });
                configurations.ForEach(x => { x.TotalDimensionType.SetAllTemplates<DimensionType>(doc, dts); });
                configurations.ForEach(x =>
                {
                    x.DimesnionPrioritys.Priority.Find(y => y.Item == DimensionableItemType.TotalDimenison).IsEnabled =
                        false;
                });
                configurations.ForEach(x =>
                {
                    x.SmartDimensionSettings.SetAllTemplates(smartDimensionsTemplates);
                });
                configurations.ForEach(x =>
                {
                    x.RebarSettings.SetAllTemplates(smartDimensionsTemplates);
                });
                configurations.ForEach(x =>
                {
                    try
                    {
                        x.DimesnionPrioritys.WireSmartDimensionOnOffChanged();
                        x.SmartDimensionSettings.DimensionsComboboxVm._currentItemChangedCallback =
                            x.DimesnionPrioritys.UseSmartDimensionsConfigurationChanged;
                        x.DimesnionPrioritys.SmartDimensionItemOnOffChangeCallback =
                            x.SmartDimensionSettings.DimensionsComboboxVm.PriorityItemSmartDimensionsOnOffChanged;
                        // Called once immediately, so the priority list matches the combo's
                        // current item before any user change.
                        x.DimesnionPrioritys.UseSmartDimensionsConfigurationChanged(x.SmartDimensionSettings
                            .DimensionsComboboxVm);
                    }
                    catch
                    {
                        // ignored
                    }
                });


            }
            catch
            {
                // ignored
            }
        }
        #endregion
        /// <summary>
        /// Saves a copy of the selected configuration under a name typed into a dialog. The dialog
        /// is prefilled with the current name plus " 2", so Walls becomes Walls 2. The object is
        /// persisted under the new name, read back, given a new GUID, marked not predefined and
        /// persisted again. The copy therefore stands apart from its source.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string resName = null;           // Name 
                SmartAssembliesSettingsVM dsVM = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (dsVM != null)
                {
                    DW dw = new DW(false);
                    dw.Title = _form.btSaveAsA.Content.ToString();
                    dw.labelValue.Content = Localization.GetString("messageEnterDimRule");
                    if (resName != "Select Configuration")
                    {
                        dw.tbValue.Text = dsVM.ConfigurationName + " 2";
                    }
                    else
                    {
                        dw.tbValue.Text = @"Framing Configuration";
                    }
                    dw.Owner = _form;
                    dw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (dw.ShowDialog() == true)
                    {
                        resName = dw.tbValue.Text;
                        // A name that fails the file-name check or equals Select Configuration
                        // closes the dialog without saving anything.
                        if (FileNameUtils.IsFileNameValid(resName, true)
                            && (resName != "Select Configuration"))
                        {
                            dsVM.Persist(resName);
                            var cfgInFile = SmartAssembliesSettingsVM.Get(resName);
                            if (cfgInFile != null)
                            {
                                cfgInFile.ConfigurationName = resName;
                                cfgInFile.GUID = Guid.NewGuid().ToString();
                                cfgInFile.IsPedefinedConfig = false;
                                cfgInFile.Persist("");
                            }
                            // Setting _defaultConfigName before Reload makes the new copy the
                            // selected entry once the list is rebuilt.
                            _defaultConfigName = resName;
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
        /// The file is removed by configuration name. Reload then rebuilds the list; if
        /// _defaultConfigName named the removed entry, the lookup fails and the first item is
        /// selected.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SmartAssembliesSettingsVM obj = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (obj != null)
                {
                    DeleteFile(obj.ConfigurationName);
                    Reload();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// The old file is deleted while ConfigurationName still holds the old name. The same
        /// object is then renamed and persisted, so its settings move to the new file.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            SmartAssembliesSettingsVM obj = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
            if (obj != null)
            {
                string resName = null;           // Name 

                DW dw = new DW(false);
                dw.Title = _form.btRenameA.Content.ToString();
                dw.labelValue.Content = Localization.GetString("messageEnterDimRule");
                dw.tbValue.Text = obj.ConfigurationName + " 2";
                dw.Owner = _form;
                dw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                if (dw.ShowDialog() == true)
                {
                    resName = dw.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(resName, true))
                    {

                        DeleteFile(obj.ConfigurationName);
                        obj.ConfigurationName = resName;
                        obj.Persist("");
                        _defaultConfigName = resName;
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected configuration in place. SaveAndSetDefaultConfig also calls it with
        /// null sender and args, which it never reads.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SmartAssembliesSettingsVM dsVM = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (dsVM != null)
                {
                    dsVM.Persist("");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rereads the repository and rebinds the combo. An empty store gets an unsaved placeholder
        /// entry, unlike the constructor, which persists one. The selection goes to the entry named
        /// _defaultConfigName, or to the first entry if that name is missing. A blank name leaves
        /// the selection to the combo.
        /// </summary>
        public void Reload()
        {
            try
            {
                _repository.ReLoad();
                List<SmartAssembliesSettingsVM> items = _repository.GetConfigBaseInfo();

                if (_repository.Configurations.Count() == 0)
                {
                    SmartAssembliesSettingsVM dimensionConfigurations = new SmartAssembliesSettingsVM();
                    dimensionConfigurations.ConfigurationName =
                        "-- Select Configuration --";
                    items.Add(dimensionConfigurations);
                }


                InitDimensionTypes(items, _doc);
                cbConfigs.ItemsSource = items;
                cbConfigs.DisplayMemberPath = "ConfigurationName";
                try
                {
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        SmartAssembliesSettingsVM defConf = items.Find(x =>
                                    x.ConfigurationName == _defaultConfigName
                                   );
                        if (defConf != null)
                        {
                            cbConfigs.SelectedItem = defConf;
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
                    // ignored
                }
                RefreshControls();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Binds the current configuration's view model to the form. Delete is disabled only for a
        /// predefined configuration, so with nothing selected it stays enabled.
        /// </summary>
        public void RefreshControls()
        {
            try
            {

                _form.BindCurrentConfig(GetCurentConfigVM());

                SmartAssembliesSettingsVM dsVM = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if ((dsVM != null) && (dsVM.IsPedefinedConfig))
                {
                    _form.btDeleteA.IsEnabled = false;
                }
                else
                {
                    _form.btDeleteA.IsEnabled = true;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns a new empty configuration instead of null when nothing is selected, so callers
        /// can read members without a null check.
        /// </summary>
        internal SmartAssembliesSettingsVM GetCurentConfig()
        {
            try
            {
                SmartAssembliesSettingsVM dsVM = cbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (dsVM != null) return dsVM;
            }
            catch
            {
            }
            return new SmartAssembliesSettingsVM();

        }

        /// <summary>
        /// Wraps the current configuration and attaches the project document through RDOC. If that
        /// fails, the wrapper is returned without RDOC.
        /// </summary>
        public SmartAssembliesTreeWindowVM GetCurentConfigVM()
        {
            try
            {
                var x = new SmartAssembliesTreeWindowVM(GetCurentConfig());
                x.RDOC = new WPF_DOC_HACk();
                x.RDOC.ProjectDocument = _doc;
                return x;
            }
            catch
            {
            }
            return new SmartAssembliesTreeWindowVM(GetCurentConfig());
        }

        /// <summary>
        /// Selecting another entry rebinds the form to it and updates the Delete button state.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _form.BindCurrentConfig(GetCurentConfigVM());
                RefreshControls();
            }
            catch { }

        }

        /// <summary>
        /// Records the current selection's name as the repository's default configuration and saves
        /// that record. With nothing selected, the name comes from an empty configuration.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

        /// <summary>
        /// Saves the selected configuration and records it as the default. An instance
        /// configuration returns first, so a caller-supplied list never touches stored files or the
        /// default.
        /// </summary>
        public void SaveAndSetDefaultConfig()
        {

            if (isInstanceConfiguration)
            {
                return;
            }
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch
            {
                // ignored
            }
        }
    }
}
