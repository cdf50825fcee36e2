/*
 * Shows the host object types of a framing configuration in a list. Picking a type shows its layer
 * info in a grid and its frame host type info in a details control. The constructor makes the
 * configuration the window's data context. On load, the window selects a type. OK saves the
 * configuration and closes with a true dialog result, and Cancel closes with false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
  
  /// <summary>
  /// Interaction logic for ConfigWallLink.xaml
  /// </summary>
  public partial class ConfigWallLink : Window
  {
    #region Properties

    private FrameHostTypesMegaConfig _configVM;
   
    /// <summary>
    /// Type to select when the window loads; when null, the first list item stays selected.
    /// </summary>
    private HostObjectAttrbutesAndLayerInfo _selectedType;
    #endregion
    private List<HostObjectLayerConfigVM> tmp = new List<HostObjectLayerConfigVM>();
    public ConfigWallLink()
    {
      InitializeComponent();
    }
    public void SetTitle(string title)
    {
      Title = title;
    }
    
    public ConfigWallLink(FrameHostTypesMegaConfig config, HostObjectAttrbutesAndLayerInfo selectedType = null)
      : this()
    {
      _selectedType = selectedType;
      _configVM = config;

      // WPF bindings in the window resolve against the configuration object from here on.
      DataContext = ConfigVm;
    }
    /// <summary>
    /// wall structure configuration 
    /// </summary>
    public FrameHostTypesMegaConfig ConfigVm
    {
      get => _configVM;
      set => _configVM = value;
    }

    private void OnTreeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        // SelectionChanged is a routed event, so selection changes in other selectors inside the
        // window, such as the data grid, also arrive here; only events raised by a ListBox refill
        // the panels.
        if (e.Source is ListBox)
        {
          var type = listBox.SelectedItem as HostObjectAttrbutesAndLayerInfo;
          if (type != null)
          {
            dataGrid1.ItemsSource = type.LayerInfo;
            wallTypeInfo1.DataContext = type.FrameHostTypeInfo;
          }
        }
      }
      catch { }
    }
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // Selecting index 0 first fills the panels even when no type was passed in; a preselected
        // type then replaces that selection.
        listBox.SelectedIndex = 0;
        if (_selectedType != null)
        {
          listBox.SelectedItem = _selectedType;
        }
      }
      catch { }
    }
    private void button1_Click(object sender, RoutedEventArgs e)
    {
      if (ConfigVm != null)
      {
        // Only OK calls Persist, so Cancel never writes the configuration.
        ConfigVm.Persist();
      }
      DialogResult = true;
      Close();
    }

    private void button2_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }
  }
}
