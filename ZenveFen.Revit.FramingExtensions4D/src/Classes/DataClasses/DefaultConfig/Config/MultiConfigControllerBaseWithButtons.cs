namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.ElementExtentions;
using Details;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.Extentions.Utilities;
using LayeredConfigs;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities.AppDomainUtils;
using Util;

/// <summary>
///     This base class that provides implemenation for controllers with controls for buttons.
/// </summary>
public class MultiConfigControllerBaseWithButtons<T> : MultiConfigControllerBase<T>
  where T : class, IXmlConfigurationBase, IXmlConfigurationWithPersistance<T>, new()
{
  protected MainWindow _form;

  /// <summary>The repository</summary>
  private GenericRepository<T> _repository;

  /// <summary>
  /// To allow/disallow changes renaming or saving predefined configurations.
  /// </summary>
  protected bool AllowRenameOfPredefinedConfigs = true;

  /// <summary>Initializes a new instance of the <see cref="MultiConfigControllerBaseWithButtons{T}" /> class.</summary>
  /// <param name="form">The form.</param>
  /// <param name="repo">The repo.</param>
  public MultiConfigControllerBaseWithButtons(MainWindow form, GenericRepository<T> repo,
    ComboBox comboBoxSavedConfiguration, 
    Button buttonSave, 
    Button buttonSaveAs, 
    Button buttonRename, 
    Button buttonDelete,
    BeamTypesCahce beamCache, 
    BeamTypesCahce globalDetails,Document doc)
    : base(comboBoxSavedConfiguration, buttonSaveAs, buttonSave, buttonRename, buttonDelete, beamCache, globalDetails, doc)
  {
    _form = form;

    _repository = repo;

    #region event Handlers

    // ok can be change vs save.
    if (repo is FrameDetailsConfigurationRepositoryModifyInstance) // set instace
    {
      // For the modify-instance repository, OK applies the rule parameters and closes the dialog
      // with a true result instead of saving the configuration to disk.
      _form.buttonOk.Click += (s, e) =>
      {
        UpdateRuleParameters();
        form.DialogResult = true;
        form.Close();
      };

    }
    else
    {
      // For every other repository, OK behaves exactly like Save and leaves the dialog open.
      _form.buttonOk.Click += btSave_Click;
    }

    buttonSave.Click += btSave_Click;
    buttonSaveAs.Click += btSaveAsA_Click;
    buttonRename.Click += btRename_Click;
    buttonDelete.Click += btDelete_Click;

    #endregion
  }

  /// <summary>
  /// The default material argument acts as "no filter", so an explicit default value cannot be used
  /// to reset the material filter. NONE likewise keeps the current type filter.
  /// </summary>
  public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = new StructuralMaterialType())
  {
    try
    {
      if (ct != ConfigurationType.NONE)
      {
        filterByConfigurationType = ct;
      }
      if (mt != new StructuralMaterialType())
      {
        _filterByMateral = mt;
      }
      //set the saved configs first
      SetSavedConfiguration();
      SetConfigurationControls();
    }
    catch
    {
    }
  }

  protected void SetSavedConfiguration()
  {
    try
    {
      var cb = _comboBoxSavedConfiguration;
      // Clearing the source first makes the combo box rebind even when the reloaded list is the
      // same instance.
      cb.ItemsSource = null;

      GetSavedConfigurations();

      if (Configs != null)
      {
        cb.ItemsSource = Configs;
        cb.DisplayMemberPath = "ConfigurationName";

        T configuration = null;
        if (!string.IsNullOrWhiteSpace(DefaultConfig))
        {
          configuration = Configs.Find(x => x.ConfigurationName == DefaultConfig);
        }
        // The remembered default is selected only if it exists and is valid; otherwise the first
        // entry that is not the localized placeholder is chosen.
        if (configuration != null && configuration.IsValid)
        {
          try
          {
            cb.SelectedItem = configuration;
          }
          catch
          {
            var configuration1 = Configs.FirstOrDefault(x => x.ConfigurationName !=
                                                    Localization.GetString("globalCaptionPleaseSelectConfiguration"));
            if (configuration1 != null)
            {
              cb.SelectedItem = configuration1;
            }
          }
        }
        else
        {
          var configuration1 = Configs.FirstOrDefault(x =>
            x.ConfigurationName != Localization.GetString("globalCaptionPleaseSelectConfiguration"));
          if (configuration1 != null)
          {
            cb.SelectedItem = configuration1;
          }
          else
          {
            cb.SelectedIndex = 0;
          }
        }

        // This guarantees a selection whenever the list has items; an empty list leaves the index
        // at -1.
        if (cb.SelectedIndex < 0)
        {
          cb.SelectedIndex = 0;
        }

        try
        {
          var x = GetCurrentlySelectedConfiguration();
          if (x != null)
          {
            // Predefined configurations set the global lock flag so that other code can refuse
            // edits to them.
            GLOBAL_STATE.IS_LOCKED_CONFIG = x.IsPedefinedConfig;
          }
        }
        catch
        {
        }

      }
    }
    catch
    {
    }
  }

  /// <summary>
  /// Derived controllers fill Configs here. With the base version Configs stays as it was, possibly
  /// null, and the combo box is left empty.
  /// </summary>
  protected virtual void GetSavedConfigurations()
  {

  }

  /// <summary>Handles the Click event of the btSaveAsA control and saves a copy of this configuration.</summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
  public void btSaveAsA_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      var x = GetCurrentlySelectedConfiguration();

      if (x != null)
      {
        var getValue = new GetValue(false)
        {
          Title = _form.btSaveAsA.Content.ToString(),
          labelValue = { Content = Localization.GetString("messageEnterConfigurationName") },
          tbValue = { Text = x.ConfigurationName },
          Owner = _form,
          WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        var result = getValue.ShowDialog();
        if (result != null && result.Value)
        {
          var name = getValue.tbValue.Text;

          if (name.IsFileNameValid())
          {
            // The current form values are pushed into the rules before the copy is written, so the
            // copy includes unsaved edits.
            UpdateRuleParameters();
            x.Persist(name); // set the current app sttings  path.

            // The copy is read back from disk and given a fresh GUID and a non-predefined flag.
            // This keeps it from sharing identity or the lock with its source.
            var x1 = _repository.GetConfigurationFromDisk(name);

            if (x1 != null)
            {
              x1.ConfigurationName = name;
              x1.GUID = System.Guid.NewGuid().ToString();
              x1.IsPedefinedConfig = false;
              x1.Persist();
            }

            // The new name becomes the default so that Reload selects the copy.
            DefaultConfig = name;

            Reload();
          }
        }
      }

    }
    catch
    {
    }
  }


  /// <summary>Handles the Click event of the btDelete control.</summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
  public void btDelete_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      var x = GetCurrentlySelectedConfiguration();

      if (x != null)
      {
        // The configuration file is located by its name alone, so the name must match the file
        // name on disk.
        DeleteFile(x.ConfigurationName);
        Reload();
      }
    }
    catch
    {
    }
  }

  /// <summary>Handles the Click event of the btRename control.</summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
  private void btRename_Click(object sender, RoutedEventArgs e)
  {
    var x1 = GetCurrentlySelectedConfiguration();

    if (x1 != null)
    {
      var getValue = new GetValue(false)
      {
        Title = _form.btRenameA.Content.ToString(),
        labelValue = { Content = Localization.GetString("messageEnterConfigurationName") },
        tbValue = { Text = x1.ConfigurationName },
        Owner = _form,
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };

      var result = getValue.ShowDialog();
      if (result != null && result.Value)
      {
        var name = getValue.tbValue.Text;

        if (name.IsFileNameValid())
        {
          // The new file is written before the old one is deleted. If Persist fails, the
          // configuration keeps its old name and file.
          var oldName = x1.ConfigurationName;
          x1.ConfigurationName = name;
          try
          {
            x1.Persist();
          }
          catch (System.Exception ex)
          {
            x1.ConfigurationName = oldName;
            MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            return;
          }

          if (!string.Equals(oldName, name, System.StringComparison.OrdinalIgnoreCase))
          {
            DeleteFile(oldName); //rename
          }

          DefaultConfig = name;
          Reload();

        }
      }
    }
  }

  /// <summary>   Handles the Click event of the btSave control. </summary>
  /// <param name="sender">   Source of the event. </param>
  /// <param name="e">        Routed event information. </param>
  public virtual void btSave_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      var x = GetCurrentlySelectedConfiguration();

      if (x != null)
      {
        // The form values are applied to the selected configuration before it is written,
        // otherwise the saved file would hold stale rule values.
        UpdateRuleParameters();
        x.Persist();
      }
    }
    catch (System.Exception ex)
    {
      MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
    }
  }

  private void UpdateRuleParameters()
  {
    try
    {
      _form.WPF.UpdateDetails(_doc);
    }
    catch
    {
    }
  }

  /// <summary>Deletes the file.</summary>
  /// <param name="fileName">Name of the file.</param>
  public void DeleteFile(string fileName)
  {
    try
    {
      // The path is the repository folder plus the configuration name plus ".xml". For example,
      // folder "C:\cfg" and name "A" give "C:\cfg\A.xml".
      var x = System.IO.Path.Combine(_repository.GetPath(), fileName) + ".xml";
      ApplicationData.DeleteFileByFullPath(x);
    }
    catch
    {
    }
  }

  /// <summary>   Reloads this object. </summary>
  protected virtual void Reload()
  {
    // The repository is reloaded from disk before the controls rebind, so the list reflects the
    // files just written or deleted.
    _repository.ReLoad();
    RefreshControls(ConfigurationType.NONE);
  }
}
