/*
 * Binds saved configurations of type T to a combo box and four buttons (save, save as, rename,
 * delete), and holds the document and two beam type caches passed at construction. Derived
 * controllers fill the list and the combo box. SetConfigurationControls then sets which buttons
 * are enabled from the item count and the selected item. GetCurrentlySelectedConfiguration reads
 * the selection back as T.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Util;
using LayeredConfigs;
using System.Collections.Generic;
using System.Windows.Controls;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

/// <summary>
///     Base class that to provide configuration functionality.  The XMLCOnfigurations manage options using controls in the
///     forms.  This class
///     reduces the amount of code by centralizing the controls.
/// </summary>
public class
  MultiConfigControllerBase<T> where T : class, IXmlConfigurationBase, IXmlConfigurationWithPersistance<T>, new()
{
  /// <summary>
  /// Not read in this class; the derived controller loads it and binds it as the combo box source.
  /// </summary>
  protected List<T> Configs;
  protected ComboBox _comboBoxSavedConfiguration;
  protected Button _buttonSaveAs;
  protected Button _buttonSave;
  protected Button _buttonRename;
  protected Button _buttonDelete;
  protected BeamTypesCahce beamCache;
  protected BeamTypesCahce globalDetails;
  protected Document _doc;
  
  private string _defaultConfig;

  /// <summary>
  /// Only stored here; the derived controller's refresh sets it before loading configurations.
  /// </summary>
  public ConfigurationType filterByConfigurationType;

  protected StructuralMaterialType _filterByMateral;

  /// <summary>
  ///   Gets or sets the default configuration.
  /// </summary>
  /// <value>The default configuration.</value>
  public string DefaultConfig
  {
    get
    {
      return _defaultConfig;
    }
    set
    {
      _defaultConfig = value;
    }
  }
  

  /// <summary>
  /// Leaves all controls null, so SetConfigurationControls exits through its catch and
  /// GetCurrentlySelectedConfiguration returns null.
  /// </summary>
  public MultiConfigControllerBase()
  {
  }

  /// <summary>Initializes a new instance of the <see cref="MultiConfigControllerBase{T}" /> class.</summary>
  /// <param name="doc">Document for the upgrades.</param>
  public MultiConfigControllerBase(ComboBox comboBoxSavedConfiguration, Button buttonSaveAs, Button buttonSave,
    Button buttonRename,
    Button buttonDelete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc)
  {
    // The constructor only stores references and attaches no click handlers.
    _comboBoxSavedConfiguration = comboBoxSavedConfiguration;
    _buttonSaveAs = buttonSaveAs;
    _buttonSave = buttonSave;
    _buttonRename = buttonRename;
    _buttonDelete = buttonDelete;
    this.beamCache = beamCache;
    this.globalDetails = globalDetails;
    _doc = doc;
  }

  /// <summary>Sets the configuration controls.</summary>
  public void SetConfigurationControls()
  {
    try
    {
      // Delete needs at least two items, so the last configuration can't be deleted. With one
      // item, Rename, Save and SaveAs stay on. With null or zero items, the flags keep their
      // earlier state.
      if (_comboBoxSavedConfiguration.Items != null && _comboBoxSavedConfiguration.Items.Count > 1)
      {
        _buttonDelete.IsEnabled = true;
        _buttonRename.IsEnabled = true;
        _buttonSave.IsEnabled = true;
        _buttonSaveAs.IsEnabled = true;
      }
      else if (_comboBoxSavedConfiguration.Items != null && _comboBoxSavedConfiguration.Items.Count == 1)
      {
        _buttonDelete.IsEnabled = false;
        _buttonRename.IsEnabled = true;
        _buttonSave.IsEnabled = true;
        _buttonSaveAs.IsEnabled = true;
      }
      try
      {
        // The selection then overrides the count-based flags. A predefined configuration can't be
        // deleted, the placeholder entry can't be deleted or renamed, and an invalid one can't be
        // saved.
        var x = _comboBoxSavedConfiguration.SelectedItem as T;

        if (x != null)
        {
          // Rename keeps whatever the count check set for predefined configurations.
          if (x.IsPedefinedConfig)
          {
            _buttonDelete.IsEnabled = false;
            _buttonSaveAs.IsEnabled = true;
            _buttonSave.IsEnabled = true;
          }
          else if (x.ConfigurationName == "Select Configuration")
          {
            _buttonDelete.IsEnabled = false;
            _buttonRename.IsEnabled = false;
          }

          // Checked last, so it turns Save off even for a predefined configuration that the branch
          // above had just enabled.
          if (!x.IsValid)
          {
            _buttonSave.IsEnabled = false;
          }
        }
      }
      catch
      {
      }
    }
    catch
    {
    }
  }

  /// <summary>   Gets the current object. </summary>
  /// <returns>   The currently selected configuration. </returns>
  public T GetCurrentlySelectedConfiguration()
  {
    // Returns null when the combo box is null or the selection isn't a T.
    if (_comboBoxSavedConfiguration != null)
    {
      var x = _comboBoxSavedConfiguration.SelectedItem as T;
      return x;
    }

    return null;
  }
}
