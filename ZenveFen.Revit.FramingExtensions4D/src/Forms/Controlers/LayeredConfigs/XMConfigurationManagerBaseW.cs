/*
 * Drives the configuration picker of the framing window. It fills the combo box with
 * configurations read from an XML repository, binds the selected one to the view, and enables or
 * disables the save, delete and rename buttons. Initalize must run first because it sets the
 * repository, the combo box and the button handlers; until then Repository and cbConfigs are
 * unset. Save As, Rename and Delete write through the configuration's Persist or through
 * DeleteFile, then call Reload, which re-reads the repository and reselects the configuration
 * named by _defaultConfigName. Most event handlers swallow exceptions, so a failure ends the step
 * silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CommonControls;
using ZenveFen.CommonControls.Resources;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs
{
   public class XMConfigurationManagerBaseW<T> : ConfigManagerBaseW where T : IXmlConfigurationBaseWithConfigurationData<T>, new()
   {
      /// <summary>
      /// Set by subclasses. While false, predefined configurations cannot be renamed from the
      /// window.
      /// </summary>
      protected bool AllowRenameOfPredefinedConfigs;
      private BearingType frameHostBearingType;
      private ConfigurationType CT;
      private FrameConfigurationData confData;

      private XmlConfigurationRepositoryBase<T> _repository;
      private IBindCondigurationToFramingWindow _bindConfigToViewImplementation;

      public XMConfigurationManagerBaseW(MainWindow form, Document doc, IBindCondigurationToFramingWindow bindConfigToViewImplementation) : base(doc, form)
      {
         _bindConfigToViewImplementation = bindConfigToViewImplementation;
      }

      public XmlConfigurationRepositoryBase<T> Repository
      {
         get { return _repository; }
         set { _repository = value; }
      }

      public void Initalize(FrameConfigurationData confData,
          string activateConfiguration,
          XmlConfigurationRepositoryBase<T> repository)
      {
         this.confData = confData;
         this.CT = confData.CT;
         this.frameHostBearingType = confData.BearingTypeOf;

         PathToConfigs = repository.PathToDirectory;
         this.Repository = repository;
         this._defaultConfigName = this.Repository.DefaultConfigInfo.ConfigurationName;

         this.cbConfigs = _form.cbConfigs;

         // Each call to Initalize adds another subscription, so it is meant to run once per
         // manager; a second call would make every click run its handler twice.
         _form.btSaveAs.Click += btSaveAsA_Click;
         _form.btDelete.Click += btDelete_Click;
         _form.btRename.Click += btRename_Click;
         _form.btSave.Click += btSave_Click;

         cbConfigs.SelectionChanged += ComboBox_SelectionChanged;

         var res = BindConfigurations();

         // select frame config
         var defaultConfig = this.Repository.GetDefaultConfig();
         // Selection precedence: a configuration named by activateConfiguration wins over the
         // repository default. With neither, nothing is selected at this step.
         T selected = default(T);
         if (defaultConfig != null)
         {
            selected = defaultConfig.Item;
         }

         if (!String.IsNullOrWhiteSpace(activateConfiguration))
         {
            try
            {
               // First throws when no name matches, and the empty catch then keeps the default
               // selection. Matching is exact and case-sensitive.
               var r2 = res.First(x => x.ConfigurationName == activateConfiguration);
               if (r2 != null)
               {
                  selected = r2;
               }
            }
            catch
            {
            }
         }

         if (selected != null)
         {
            cbConfigs.SelectedItem = selected;
         }

         // A single bound configuration is always selected, even when it is neither the default
         // nor the requested one.
         if (cbConfigs.Items != null && cbConfigs.Items.Count == 1)
         {
            cbConfigs.SelectedIndex = 0;
         }
         RefreshControls();
      }      
      
      private List<T> BindConfigurations()
      {
         var configs = Repository.GetConfigBaseInfo(false);
         // The hook runs before binding, so an override can change both the list the combo box
         // shows and the list returned to callers.
         this.AfterReadFromDirectory(configs);
         cbConfigs.ItemsSource = configs;
         cbConfigs.DisplayMemberPath = "ConfigurationName";
         return configs;
      }

      /// <summary>
      /// Empty by default; subclasses may filter or adjust the configurations read from the
      /// directory.
      /// </summary>
      public virtual void AfterReadFromDirectory(List<T> configs)
      {
      }

      public void Reload()
      {
         try
         {
            Repository.ReLoad();
            var ress = BindConfigurations();
            
            // Zaznaczanie tego ktory jest definiowany przez uzytkownika
            try
            {
               // Save As and Rename set _defaultConfigName to the new name, so the configuration
               // just written is selected after reloading. If no configuration has that name, for
               // example after deleting it, the first item is chosen.
               if (!String.IsNullOrWhiteSpace(_defaultConfigName))
               {
                  var cfg = ress.Find(IsDefaultConfiguration);
                  if (cfg != null)
                  {
                     cbConfigs.SelectedItem = cfg;
                  }
                  else
                  {
                     if (cbConfigs.Items.Count > 0) cbConfigs.SelectedIndex = 0;
                  }
               }
            }
            catch
            {
               // ignored
            }

            if (cbConfigs.Items != null)
            {
               // Covers a blank default name or a failed search, so a list with items does not end
               // up without a selection.
               if (cbConfigs.SelectedIndex < 0)
                  cbConfigs.SelectedIndex = 0;
            }
            RefreshControls();
         }
         catch
         {
            // ignored
         }
      }

      public void RefreshControls()
      {
         try
         {
            var activeConf = GetCurentConfig();
            // GetCurentConfig never returns null, so when nothing is selected the view is bound to
            // an empty new configuration.
            _bindConfigToViewImplementation.BindCurrentConfig(activeConf, GLOBAL_STATE.GetCurrentStructuralMaterialType(), CT);

            // definiowanie dostepnosci przyciskow
            T item = (T)cbConfigs.SelectedItem;
            // Predefined configurations cannot be deleted. The A buttons are kept in step with
            // their plain counterparts.
            if (item != null && item.IsPedefinedConfig == true)
            {
               _form.btDeleteA.IsEnabled = false;
               _form.btDelete.IsEnabled = false;
               if (!AllowRenameOfPredefinedConfigs)
               {
                  _form.btRename.IsEnabled = false;
               }
            }
            else
            {
               _form.btDeleteA.IsEnabled = true;
               _form.btDelete.IsEnabled = true;
               _form.btRename.IsEnabled = true;
            }

            if (item != null)
            {
               // Saving in place is enabled only while the selected configuration reports IsValid.
               // The Save As button is not touched here.
               if (item.IsValid)
               {
                  _form.btSaveA.IsEnabled = true;
                  _form.btSave.IsEnabled = true;
               }
               else
               {
                  _form.btSaveA.IsEnabled = false;
                  _form.btSave.IsEnabled = false;
               }
            }

            // With nothing selected, every action except Save As is disabled, including btRenameA,
            // which the other branches leave alone.
            if (item == null)
            {
               _form.btDeleteA.IsEnabled = false;
               _form.btDelete.IsEnabled = false;
               _form.btRename.IsEnabled = false;
               _form.btRenameA.IsEnabled = false;
               _form.btSave.IsEnabled = false;
               _form.btSaveA.IsEnabled = false;
            }
         }
         catch
         {
            //ignored
         }
      }

      public T GetCurentConfig()
      {
         try
         {
            // A failed cast or an empty selection falls through to a new T, which is not in the
            // list and has never been persisted.
            var item = (T)cbConfigs.SelectedItem;
            if (item != null) return item;
         }
         catch { }

         return new T();
      }

      public void btSaveAsA_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         try
         {
            string newConfName = null;

            var curConfig = (T)cbConfigs.SelectedItem;
            // Without a selection, the copy is made from a new configuration with default values.
            if (curConfig == null) curConfig = new T();
            if (curConfig != null)
            {
               _form.WPF.PersistDefaultSettingsOpening(_doc, true);

               var getValue = new GetValue(false);
               getValue.Title = _form.btSaveAsA.Content.ToString();
               getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
               // The proposed name appends " 2", so "Standard" becomes "Standard 2". An invalid
               // name ends the handler without saving or reloading.
               getValue.tbValue.Text = curConfig.ConfigurationName + @" 2";
               getValue.Owner = _form;
               getValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
               var dr = getValue.ShowDialog();
               if (dr.HasValue && dr.Value == true)
               {
                  newConfName = getValue.tbValue.Text;
                  if (!FileNameUtils.IsFileNameValid(newConfName, true)) return;

                  // When Persist returns a result, the copy gets the new name, a fresh GUID and
                  // the user-defined flag, and is written again. This makes it distinct from its
                  // source, so it can later be deleted or renamed.
                  var res = curConfig.Persist(confData, newConfName, true);

                  if (res != null)
                  {
                     res.ConfigurationName = newConfName;
                     res.GUID = Guid.NewGuid().ToString();
                     res.IsPedefinedConfig = false;
                     res.Persist(confData, "", false);
                  }

                  // Reload runs even when Persist returned null, and it selects the new name only
                  // if a configuration with that name is read back.
                  this._defaultConfigName = newConfName;
                  Reload();
               }
            }
         }
         catch
         {
            //ignored
         }
      }

      public void btDelete_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         try
         {
            // Wywolanie okna sprawdzajacego czy na pewno usunac produkt
            T item = (T)cbConfigs.SelectedItem;
            if (item != null)
            {
               if (System.Windows.MessageBox.Show(
                       string.Format(TranslationUtils.GetString("messageAreYouSureYouWantToDeleteFile"), item.ConfigurationName),
                       Ac.Mui.Localization.GetString("buttonDelete"),
                       System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) ==
                   System.Windows.MessageBoxResult.Yes)
               {
                  // _defaultConfigName is left unchanged, so if the deleted configuration was the
                  // remembered one, Reload falls back to the first item.
                  DeleteFile(item.ConfigurationName);
                  Reload();
               }
            }
         }
         catch
         {
            //ignored
         }
      }

      /// <summary>
      /// Unlike the other button handlers, this one does not catch exceptions.
      /// </summary>
      void btRename_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         T item = (T)cbConfigs.SelectedItem;
         if (item != null)
         {
            string newConfName = null;
            _form.WPF.PersistDefaultSettingsOpening(_doc, true);
            GetValue getValue = new GetValue(false);
            getValue.Title = _form.btRenameA.Content.ToString();
            getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
            getValue.tbValue.Text = item.ConfigurationName + @" 2";
            getValue.Owner = _form;
            getValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            var dr = getValue.ShowDialog();
            if (dr.HasValue && dr.Value == true)
            {
               newConfName = getValue.tbValue.Text;
               if (!FileNameUtils.IsFileNameValid(newConfName, true)) return;

               // The renamed set is written before the old file is deleted. Persist returns null
               // when the write fails; the set then keeps its old name and file.
               var oldName = item.ConfigurationName;
               item.ConfigurationName = newConfName; // ustawia nazwe do konfiguracji a nie wzortca
               if (item.Persist(confData, "", true) == null)
               {
                  item.ConfigurationName = oldName;
                  return;
               }

               // The comparison uses OrdinalIgnoreCase, so a change only in letter case, such as
               // "Wall" to "WALL", does not lead to DeleteFile on the old name.
               if (!string.Equals(oldName, newConfName, StringComparison.OrdinalIgnoreCase))
               {
                  DeleteFile(oldName);
               }

               this._defaultConfigName = newConfName;
               Reload();
            }
         }
      }

      /// <summary>
      /// Overwrites the selected configuration under its current name without reloading the list.
      /// SaveAndSetDefaultConfig also calls it with a null sender and null arguments, so overrides
      /// must not rely on them.
      /// </summary>
      public virtual void btSave_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         try
         {
            var item = (T)cbConfigs.SelectedItem;
            if (item != null)
            {
               _form.WPF.PersistDefaultSettingsOpening(_doc, true);
               item.Persist(confData, "", false);
            }
         }
         catch
         {
            //ignored
         }
      }

      private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
      {
         try
         {
            var item = GetCurentConfig();
            // Also runs on programmatic selection changes, such as those made in Initalize and
            // Reload.
            RefreshControls();
         }
         catch
         {
            //ignored
         }
      }

      protected virtual void PersistDefault()
      {
         try
         {
            // Stores the selected name as the repository default, which Initalize reads back into
            // _defaultConfigName.
            this.Repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;
            this.Repository.DefaultConfigInfo.Persist();
         }
         catch { }
      }

      public void SaveAndSetDefaultConfig()
      {
         try
         {
            // btSave_Click catches its own errors, so the default is written even when the save
            // failed.
            btSave_Click(null, null);
            PersistDefault();
         }
         catch { }
      }

      private bool IsDefaultConfiguration(T x)
      {
         // String == is an ordinal, case-sensitive comparison, unlike the case-insensitive check
         // used when renaming.
         return x.ConfigurationName == _defaultConfigName;
      }
   }
}
