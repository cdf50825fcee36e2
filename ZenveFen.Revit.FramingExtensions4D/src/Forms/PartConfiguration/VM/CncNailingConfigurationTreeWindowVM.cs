/*
 * View model for the CNC nailing configuration tree window. It wraps one CncNailingConfigurationVM
 * and builds one tree node with a single CncNailingTab, both bound to that model's
 * CncNailingSettings. Whenever the wrapped model raises PropertyChanged, each tab's images are
 * refreshed. The constructor subscribes first and then builds the tabs, and InitTabs finishes with
 * one manual refresh so images are set before any change happens.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

public class CncNailingConfigurationTreeWindowVM : TreeWindowVM
{
  private WPF_DOC_HACk _RDOC;
  public WPF_DOC_HACk RDOC
  {
    get { return _RDOC; }
    set { _RDOC = value; }
  }

  public CncNailingConfigurationVM SAS
  {
    get { return _sas; }
    set { _sas = value; }
  }

  /// <summary>
  /// The constructor replaces this initial instance with the one passed in.
  /// </summary>
  private CncNailingConfigurationVM _sas = new CncNailingConfigurationVM();


  public CncNailingConfigurationTreeWindowVM(CncNailingConfigurationVM sas)
  {
    _sas = sas;

    // The sas argument must not be null, because subscribing on it would throw in the constructor.
    _sas.PropertyChanged += SettingsChangeed;


    InitTabs();
  }


  private string TreeImagesBasePath
  {
    get
    {
      // A WPF pack URI that points to the tree images embedded in the FramingExtensions4D
      // assembly; file names are appended to it.
      return "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\" + @"Forms\PartConfiguration\Resources\Images\Tree\";
    }
  }

  private void InitTabs()
  {
    var tab1 = new CncNailingTab();
    tab1.Data = _sas.CncNailingSettings;

    var caption = Ac.Mui.Localization.GetString("globalCaptionSheathingCncNailing");
    var tabs = new ZenveFen.Revit.WPFStyles.ObservableCollections.ObservableCollectionEx<ITreeViewTabProvider>();
    tabs.Add(tab1);
    var tvm = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(
      caption, tabs, "SheathingCncNailing");

    tvm.ImageResourceName = TreeImagesBasePath + "SheathingLayoutTree.png";
    tvm.Data = _sas.CncNailingSettings;
    TreeNodes.Add(tvm);

    // Called with null arguments to set the initial images; the handler does not use sender or the
    // event args.
    SettingsChangeed(null, null);
  }

  public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
  {

    try
    {
      foreach (var node in TreeNodes)
        foreach (var tab in node.TabsProvider)
        {
          try
          {
            // The method is looked up by name at run time and called with SAS. For a tab without a
            // public RefreshTabImages, GetMethod returns null and Invoke throws; that exception is
            // swallowed for that tab only, so the remaining tabs still refresh.
            System.Reflection.MethodInfo method = tab.GetType().GetMethod("RefreshTabImages");
            method.Invoke(tab, new object[] { SAS });
          }
          catch { }
        }

    }
    catch { }

  }
}
