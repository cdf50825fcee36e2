/*
 * Drives the export-configuration window. It loads the saved export configurations from the
 * repository folder, attaches each one to the current document and fills its parameter lists, then
 * shows them in the form's combo box. The Save, Save As, Rename and Delete buttons go to
 * persistence calls. The combo box's selected item is the current configuration, and
 * GetCurentConfig builds new view models for it on every call before the form is rebound through
 * GetCurentConfigVM. After any change to the saved files, Reload rereads the repository and
 * selects by _defaultConfigName, while the _refresh flag decides whether selection changes rebind
 * the form.
 */
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.Utilities.FileUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.Repository;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using System.Windows.Controls;
using ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Models;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.CncWood.ExporterConfiguration.ElementMarking;
using ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy;
using ZenveFen.CncUtils.Model.FileNamimg;

namespace ZenveFen.CncWood.UI.Configuration.MainExportConfiguration.Controllers
{
    public class MainExportConfigManager : ConfigManagerBase, IConfigManagerVM<MainExportConfigTreeWindowVM>
    {
        /// <summary>
        /// Document holder given to every configuration and ordering provider; its Doc is the
        /// source for all the parameter lists filled below.
        /// </summary>
        private DocumentContainer _docH;
        private FileNamingPartsFiller _fileNamingPartsFiller;
        /// <summary>
        /// Built over PathToConfigs; Reload calls its ReLoad so that Configurations and
        /// GetConfigBaseInfo reflect the files now on disk.
        /// </summary>
        private ExportConfigRepository _repository;
        /// <summary>
        /// When false, ComboBox_SelectionChanged skips rebinding; Reload sets it to its refreshForm
        /// argument around its own selection changes and then back to true.
        /// </summary>
        bool _refresh = true;

        public MainExportConfigManager(CommonControls.UI.TreeConfiguration.TreeConfigMainWindow form, DocumentContainer docH) : base(docH.Doc, form)
        {

            _docH = docH;
            // The naming parts filler exists only for EasyFrame, whose file-naming tab uses it. For other saw types it stays
            // null and is passed to the view model as null.
            if (Core.SawType == CncType.EasyFrame)
            {
                _fileNamingPartsFiller = new FileNamingPartsFiller(docH);//init need document
            }

            // Must be set before the repository is created; Save As and Rename also combine it
            // with configuration names to find the per-set directories.
            PathToConfigs = ExportConfigRepository.GetPath();

            _repository = new ExportConfigRepository(PathToConfigs);
            // This list, not the repository's collection, becomes the combo box source, so
            // anything added to it shows up only in the combo box.
            List<ExportConfiguration> allConfigurations = _repository.GetConfigBaseInfo(false);
            // Not used for the selection in this constructor, which matches the stored default by
            // GUID below; Reload later selects by this name.
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;



            cbConfigs = _form.cbConfigsA;
            _form.btSaveAsA.Click += btSaveAsA_Click;
            _form.btDeleteA.Click += btDelete_Click;
            _form.btRenameA.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            // The handler is attached before the selections made below, so those assignments
            // already rebind the form through ComboBox_SelectionChanged, since _refresh starts
            // true.
            cbConfigs.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);


            // With no saved configurations, a predefined "Default Configuration" is created and
            // written; a failed write is ignored, so the item is still listed for this session.
            if (_repository.Configurations.Count() == 0)
            {
                var c = new ExportConfiguration
                {
                    DocH = _docH
                };
                c.IsPredefinedConfig = true;
                c.ConfigurationName = "Default Configuration";
                try { c.Persist("Default Configuration"); } catch { }
                allConfigurations.Add(c);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(allConfigurations))
            {
                //try fill available parameters

                bool _isMessShown = false;
                foreach (ExportConfiguration item in allConfigurations)
                {
                    item.DocH = docH;
                    item.ProjectInfo.FillAvailableParametersFromProjectInfo(docH.Doc);
                    if (!_isMessShown)
                    {
                        if (CollectionUtils.IsNullOrEmptyIList(item.ProjectInfo.AvailableParameters))
                        {
                            MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning);
                            _isMessShown = true;
                        }
                    }


                    // Each sub-configuration gets the document before its available parameters are
                    // filled from that document.
                    item.AssemblyStationConfig.Doc = docH.Doc;
                    item.AssemblyStationConfig.FillAvailableFileJoinedFileNameParameters(docH.Doc);
                    item.FrameElementsConfig.Doc = docH.Doc;
                    item.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(docH.Doc);
                }
            }

            cbConfigs.ItemsSource = allConfigurations;
            cbConfigs.DisplayMemberPath = "ConfigurationName";
            // The stored default is matched by GUID; when no loaded item has that GUID, Find
            // returns null and nothing is selected.
            DeserializedObjectFromFile<ExportConfiguration> configDefault = _repository.GetDefaultConfig();
            if (configDefault != null && configDefault.Item != null)
            {
                cbConfigs.SelectedItem = allConfigurations.Find(c => c.GUID == configDefault.Item.GUID);
            }

            // A single listed configuration is selected even when no default matched, for example
            // the freshly created "Default Configuration".
            if (cbConfigs.Items.Count == 1)
            {
                cbConfigs.SelectedIndex = 0;
            }
            // Binds explicitly so the form and the Delete button are set even when nothing is
            // selected, in which case GetCurentConfig supplies an empty configuration.
            RefreshControls();
        }

        /// <summary>
        /// Saves the selected set under a name the user enters, reads that file back as a separate
        /// object, and turns it into an independent copy with its own GUID.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string newName = null;
                // Writes the naming-by-parameter choices from the view model back into the item
                // before anything is persisted.
                ExportConfiguration selectedItem = GetSelectedConfigAndSetFilters();

                if (selectedItem == null)
                {
                    return;
                }
                GetValue diag = new GetValue(false)
                {
                    Title = _form.btSaveAsA.Content.ToString()
                };
                diag.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");

                // Reserved names are not offered as the suggested text; for the placeholder or the
                // default set, "Export Configuration" is suggested instead.
                if (selectedItem.ConfigurationName != "-- Select Configuration --" && selectedItem.ConfigurationName != "Default Configuration" && selectedItem.ConfigurationName != "DefaultConfiguration")
                {
                    diag.tbValue.Text = selectedItem.ConfigurationName;
                }
                else
                {
                    diag.tbValue.Text = "Export Configuration";
                }


                diag.Owner = _form;
                diag.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                if (diag.ShowDialog() == true)
                {
                    newName = diag.tbValue.Text;
                    // Invalid file names and the reserved names are rejected silently: the dialog
                    // closes and nothing is saved.
                    if (FileNameUtils.IsFileNameValid(newName, true) && newName != "-- Select Configuration --" && newName != "Default Configuration" && newName != "DefaultConfiguration")
                    {
                        selectedItem.Persist(newName);
                        ExportConfiguration newItem = ExportConfigRepository.Get(newName);


                        ExportConfiguration newC = newItem;
                        if (newC != null)
                        {
                            //Try copy directory from original
                            try
                            {
                                // Directory names drop spaces, for example "Frame Set" maps to
                                // "FrameSet" under PathToConfigs; a failed copy is ignored and the
                                // save goes on.
                                string oldPath = System.IO.Path.Combine(PathToConfigs, newC.ConfigurationName.Replace(" ", ""));
                                string newpath = System.IO.Path.Combine(PathToConfigs, newName.Replace(" ", ""));
                                InputOutputUtilities.CopyDirectoryAndSubDirectories(oldPath, newpath, true, "*.*");
                            }
                            catch (Exception ex)
                            {

                            }

                            // The read-back copy gets a fresh GUID and loses the predefined flag,
                            // so a copy made from the default set can later be deleted.
                            newC.ConfigurationName = newName;
                            newC.GUID = Guid.NewGuid().ToString();
                            newC.IsPredefinedConfig = false;
                            newC.Persist("");
                        }

                        // Reload selects by this name, so the new copy becomes the selected set.
                        _defaultConfigName = newName;
                        Reload();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Removes the saved file of the selected set and reloads the list. _defaultConfigName is
        /// left unchanged, so if it named the deleted set, Reload falls back to the first item.
        /// Errors are swallowed without a message.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbConfigs.SelectedItem is ExportConfiguration selectedItem)
                {
                    DeleteFile(selectedItem.ConfigurationName);
                    Reload();
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Copies the set's directory to the new space-free name, saves the same object under the
        /// new name, and then deletes the old file.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {

            ExportConfiguration selectedItem = GetSelectedConfigAndSetFilters();

            if (selectedItem == null)
            {
                return;
            }

            string newName = null;

            GetValue diag = new GetValue(false)
            {

                Title = _form.btRenameA.Content.ToString()
            };
            diag.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");

            diag.tbValue.Text = selectedItem.ConfigurationName;
            diag.Owner = _form;
            diag.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (diag.ShowDialog() == true)
            {
                newName = diag.tbValue.Text;
                if (FileNameUtils.IsFileNameValid(newName, true))
                {
                    //Try copy directory from original
                    try
                    {
                        string oldPath = System.IO.Path.Combine(PathToConfigs, selectedItem.ConfigurationName.Replace(" ", ""));
                        string newpath = System.IO.Path.Combine(PathToConfigs, newName.Replace(" ", ""));
                        InputOutputUtilities.CopyDirectoryAndSubDirectories(oldPath, newpath, true, "*.*");
                    }
                    catch (Exception ex)
                    {

                    }


                    // The same object is persisted under its new name first; only then is the old
                    // file removed, so a failed write keeps the set under its old name. Its GUID
                    // does not change.
                    var oldName = selectedItem.ConfigurationName;
                    selectedItem.ConfigurationName = newName;
                    try
                    {
                        selectedItem.Persist("");
                    }
                    catch (Exception ex)
                    {
                        selectedItem.ConfigurationName = oldName;
                        MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                    // A change only in letter case keeps the file: for example, from "Set A" to
                    // "set a" the old and new names refer to the same file on a case-insensitive
                    // file system, and deleting it would remove the set just written.
                    if (!string.Equals(oldName, newName, StringComparison.OrdinalIgnoreCase))
                    {
                        DeleteFile(oldName);
                    }

                    _defaultConfigName = newName;
                    // Reload selects the renamed set and rebinds the form to the reloaded object,
                    // so later edits and Save act on the item held by the combo box.
                    Reload();
                }
            }
        }

        /// <summary>
        /// Saves the selected set in place. A set still carrying the placeholder name has no real
        /// name yet, so Save As runs instead.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                ExportConfiguration selectedItem = GetSelectedConfigAndSetFilters();
                if (selectedItem != null)
                {
                    if (selectedItem.ConfigurationName != "-- Select Configuration --")
                    {
                        selectedItem.Persist("");
                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                // Called without a sender from SaveAndSetDefaultConfig, which must not mark an unsaved set as default.
                if (sender == null) throw;
            }
        }

        /// <summary>
        /// Rereads all configurations and restores the selection by _defaultConfigName; with
        /// refreshForm false, the list and selection change without the form being rebound.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {

                _repository.ReLoad();
                List<ExportConfiguration> supportedConfigs = _repository.GetConfigBaseInfo(false);
                // Unlike in the constructor, the fallback default set is only listed here and is
                // not written to disk.
                if (_repository.Configurations.Count() == 0)
                {
                    ExportConfiguration item = new ExportConfiguration
                    {
                        DocH = _docH
                    };
                    item.IsPredefinedConfig = true;
                    item.ConfigurationName = "Default Configuration";
                    supportedConfigs.Add(item);
                }

                // Replacing ItemsSource can raise SelectionChanged; with refreshForm false,
                // _refresh suppresses the rebinding that event would cause.
                _refresh = refreshForm;
                cbConfigs.ItemsSource = supportedConfigs;
                if (!CollectionUtils.IsNullOrEmptyIList(supportedConfigs))
                {
                    //try fill available parameters

                    bool _isMessShown = false;
                    foreach (ExportConfiguration item in supportedConfigs)
                    {
                        item.DocH = _docH;
                        item.ProjectInfo.FillAvailableParametersFromProjectInfo(_docH.Doc);
                        if (!_isMessShown)
                        {
                            if (CollectionUtils.IsNullOrEmptyIList(item.ProjectInfo.AvailableParameters))
                            {
                                MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning);
                                _isMessShown = true;
                            }
                        }

                        item.AssemblyStationConfig.Doc = _docH.Doc;
                        item.AssemblyStationConfig.FillAvailableFileJoinedFileNameParameters(_docH.Doc);
                        item.FrameElementsConfig.Doc = _docH.Doc;
                        item.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(_docH.Doc);
                    }
                }


                _refresh = true;
                cbConfigs.DisplayMemberPath = "ConfigurationName";
                try
                {
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        // Selection is by name here, not by GUID: after Save As to "Frames B", the
                        // item named "Frames B" is selected. An unknown name selects the first
                        // item, and a blank name selects nothing.
                        ExportConfiguration cDef = supportedConfigs.Find(x => x.ConfigurationName == _defaultConfigName);
                        if (cDef != null)
                        {
                            _refresh = refreshForm;
                            cbConfigs.SelectedItem = cDef;
                            _refresh = true;
                        }
                        else if (cbConfigs.Items.Count > 0)
                        {
                            cbConfigs.SelectedIndex = 0;
                        }
                    }
                }
                catch
                {


                }


                // The form is bound once here, after the list and selection have settled. Any
                // failure in this method is swallowed without a message.
                if (refreshForm)
                {
                    RefreshControls();
                }
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// Rebinds the form to the current selection and keeps predefined sets from being deleted;
        /// with no selection the Delete button stays enabled.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                _form.BindCurrentConfig(GetCurentConfigVM());

                if (cbConfigs.SelectedItem is ExportConfiguration item && item.IsPredefinedConfig)
                {

                    _form.btDeleteA.IsEnabled = false;
                }
                else
                {

                    _form.btDeleteA.IsEnabled = true;

                }
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// The object returned by ManageConfigBySaw is the one that receives the view models and is
        /// returned. These view models are created again on every call, so each bind works on fresh
        /// ones.
        /// </summary>
        public ExportConfiguration GetCurentConfig()
        {
            try
            {
                if (cbConfigs.SelectedItem is ExportConfiguration selectedItem)
                {
                    selectedItem = ExportConfiguration.ManageConfigBySaw(selectedItem);

                    selectedItem.FileNamingVm = new FileNamingViewModel(selectedItem.FileNamingConfig, new ExporterConfiguration.FileNamings.NamePrefixesProviderCnc(), selectedItem.FileNamingVmVisible);

                    selectedItem.ElementMarkingVM = new ElementMarkingConfigSelectionViewModel(selectedItem.DocH, selectedItem);
                    selectedItem.AdvancedConfigSelectionVM = new ExporterConfiguration.AdvancedSettingsSelection.AdvancedConfigSelectionViewModel(selectedItem.DocH, selectedItem);
                    // Frames are ordered by host-frame parameters and members by
                    // structural-framing parameters, each provider reading from the same document.
                    selectedItem.FramesOrderingSetup.OrderByCollectionProvider = new OrderByParameterInfosProvider(_docH, ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.HostFrame);
                    // A loaded set may have no member ordering; one is created so the provider can
                    // be attached.
                    if (selectedItem.MembersOrderingSetup == null)
                    {
                        selectedItem.MembersOrderingSetup = new FramesOrderBy();
                    }
                    selectedItem.MembersOrderingSetup.OrderByCollectionProvider = new OrderByParameterInfosProvider(_docH, ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.StructuralFraming);

                    return selectedItem;
                }
            }
            catch (Exception ex)
            {


            }
            // When nothing is selected or building the view models fails, an empty configuration
            // tied to the document is returned. It is not in the combo box, so Save does not act
            // on it.
            return new ExportConfiguration { DocH = _docH };
        }


        /// <summary>
        /// Acts only while _refresh is true. RefreshControls binds again after this first bind, so
        /// a selection change by the user builds the view models twice.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            try
            {
                if (_refresh)
                {



                    _form.BindCurrentConfig(GetCurentConfigVM());
                    RefreshControls();




                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// Records the current set's name as the repository default; write errors are swallowed.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {


            }
        }

        public MainExportConfigTreeWindowVM GetCurentConfigVM()
        {
            return new MainExportConfigTreeWindowVM(GetCurentConfig(), _fileNamingPartsFiller);
        }

        /// <summary>
        /// Because btSave_Click gets a null sender, a failed save rethrows and PersistDefault is
        /// skipped. When the Save As path is taken instead, its errors are handled inside that
        /// method, so the default is still recorded, even if the dialog was cancelled.
        /// </summary>
        public void SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch
            {


            }
        }

        /// <summary>
        /// Returns the selected set after copying its naming-by-parameter view-model state into the
        /// stored fields that Persist writes.
        /// </summary>
        ExportConfiguration GetSelectedConfigAndSetFilters()
        {
            ExportConfiguration item = cbConfigs.SelectedItem as ExportConfiguration;
            if (item != null)
            {

                item.FileNamingConfigByParams.FileNamingByParams = ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules.NamingRuleByParameter.FillNamingPartsFromSelectedVm(item.FileNamingConfigByParams.FileNamingByParamsVM, item.FileNamingConfigByParams.FileNamingByParams);
                // The null-conditional chain leaves SplitByParameterGuid null when the split view
                // model or its selection is missing.
                item.FileNamingConfigByParams.SplitByParameterGuid = item.FileNamingConfigByParams?.SplitByParameterVM?.SelectedItem?.Value.Guid;

            }
            return item;
        }
    }
}
