/*
 * Ties the CNC nailing configuration window to the XML files in the nailing configurations folder.
 * The constructor hooks the combo box and buttons and calls Reload, which rereads the repository,
 * fills the combo box and binds the window to a new tree view model over the selected
 * configuration. Save As and Rename set _defaultConfigName to the new name before reloading, so
 * that name gets selected. The _refresh flag stops the combo box's selection events from rebinding
 * while Reload repopulates it. Each handler swallows its exceptions, so a failed file operation
 * leaves the window unchanged.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Configuration;
using Localization = Ac.Mui.Localization;

/// <summary>
/// Connects the configuration combo box and the Save, Save As, Rename and Delete buttons of the CNC
/// nailing configuration window to the nailing configurations' folder, and binds the window to the
/// selected configuration.
/// </summary>
public class ConfigManagerCncNailingSettings : ConfigManagerBase, IConfigManagerVM<CncNailingConfigurationTreeWindowVM>
{
  private readonly CncNailingSettingsConfigurationRepository _repository;
  /// <summary>
  /// Reload sets this false while it assigns ItemsSource and SelectedItem, then binds once itself.
  /// </summary>
  private bool _refresh = true;

  public ConfigManagerCncNailingSettings(TreeConfigMainWindow form, Document doc) : base(doc, form)
  {
    PathToConfigs = CncNailingConfigurationVM.GetPath();
    _repository = new CncNailingSettingsConfigurationRepository(PathToConfigs);
    // Reload selects the configuration with this name, so it starts as the one the repository
    // records as default.
    _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

    cbConfigs = _form.cbConfigsA;
    _form.btSaveAsA.Click += btSaveAsA_Click;
    _form.btDeleteA.Click += btDelete_Click;
    _form.btRenameA.Click += btRename_Click;
    _form.btSaveA.Click += btSave_Click;
    cbConfigs.SelectionChanged += ComboBox_SelectionChanged;
    // Runs last because it reads cbConfigs, which is assigned above.
    Reload();
  }

  /// <summary>
  /// Reads the folder again and lists its configurations (the default settings when it has none),
  /// selecting the remembered name, else the first.
  /// </summary>
  public void Reload()
  {
    try
    {
      _repository.ReLoad();
      var configs = _repository.GetConfigBaseInfo();
      if (configs.Count == 0)
      {
        // The placeholder is listed only; it gets a file when it is first saved.
        configs.Add(new CncNailingConfigurationVM { ConfigurationName = "Default Configuration" });
      }
      _refresh = false;
      cbConfigs.ItemsSource = configs;
      cbConfigs.DisplayMemberPath = nameof(CncNailingConfigurationVM.ConfigurationName);
      // If the remembered name is no longer in the folder, for example after a delete, the first
      // configuration is selected.
      cbConfigs.SelectedItem = configs.Find(x => x.ConfigurationName == _defaultConfigName) ?? configs[0];
      _refresh = true;
      _form.BindCurrentConfig(GetCurentConfigVM());
    }
    catch
    {
    }
  }

  /// <summary>The selected configuration; the default settings when nothing is selected.</summary>
  public CncNailingConfigurationVM GetCurentConfig()
  {
    return cbConfigs?.SelectedItem as CncNailingConfigurationVM ?? _repository.GetDefaultConfigItem();
  }

  public CncNailingConfigurationTreeWindowVM GetCurentConfigVM()
  {
    return new CncNailingConfigurationTreeWindowVM(GetCurentConfig());
  }

  public void SaveAndSetDefaultConfig()
  {
    try
    {
      // Saving first ensures the chosen configuration has a file before its name is recorded as
      // the default.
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
      GetCurentConfig().Persist();
    }
    catch
    {
    }
  }

  /// <summary>Saves the selected configuration under a new name and a new id, and selects it.</summary>
  public void btSaveAsA_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      var config = GetCurentConfig();
      // The suggested name adds " 2", so "Default Configuration" becomes "Default Configuration
      // 2".
      var newName = AskName(_form.btSaveAsA, config.ConfigurationName + " 2");
      if (newName != null)
      {
        // The new file still holds the old name and GUID, so it is read back, given the new name
        // and a fresh GUID, and written over itself. The configuration held in memory keeps its
        // old name.
        config.Persist(newName);
        _repository.ReLoad();
        var copy = _repository.GetConfiguration(newName);
        if (copy != null)
        {
          copy.ConfigurationName = newName;
          copy.GUID = Guid.NewGuid().ToString();
          copy.Persist();
        }
        _defaultConfigName = newName;
        Reload();
      }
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
      Reload();
    }
    catch
    {
    }
  }

  private void btRename_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      var config = GetCurentConfig();
      var newName = AskName(_form.btRenameA, config.ConfigurationName);
      if (newName != null)
      {
        var oldName = config.ConfigurationName;
        config.ConfigurationName = newName;
        try
        {
          // The file is written under the new name first; if that fails, the old name is restored
          // and the old file is kept.
          config.Persist();
        }
        catch
        {
          config.ConfigurationName = oldName;
          return;
        }
        // If the names differ only in case, a case-insensitive file system treats both as one
        // file, so deleting the old name would remove the file just written.
        if (!string.Equals(oldName, newName, StringComparison.OrdinalIgnoreCase))
        {
          DeleteFile(oldName);
        }
        _defaultConfigName = newName;
        Reload();
      }
    }
    catch
    {
    }
  }

  private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    // Selection events raised during Reload are ignored here.
    if (_refresh)
    {
      _form.BindCurrentConfig(GetCurentConfigVM());
    }
  }

  /// <summary>The name entered, when it can name a file; null when cancelled or invalid.</summary>
  private string AskName(Button button, string suggestedName)
  {
    var dialog = new GetValue(false)
    {
      Title = button.Content.ToString(),
      Owner = _form,
      WindowStartupLocation = WindowStartupLocation.CenterOwner
    };
    dialog.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
    dialog.tbValue.Text = suggestedName;
    // An invalid file name is treated like a cancel, with no message.
    if (dialog.ShowDialog() == true && FileNameUtils.IsFileNameValid(dialog.tbValue.Text, true))
    {
      return dialog.tbValue.Text;
    }
    return null;
  }
}
