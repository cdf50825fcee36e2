/*
 * View model for the configuration tree window. The constructor takes the config view model and
 * the mark repository and builds one tree node with two tabs. One tab is bound to the config, the
 * other to the mark parameters of the configuration named for the config's frame layer type. The
 * tab images are refreshed once at the end of setup, and SettingsChangeed matches the
 * property-changed handler signature so later changes can refresh them again.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Ac.WpfControls;
using System.ComponentModel;
using System.Reflection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  public class HipValleyVmTreeWindowVM : TreeWindowVM
  {
    private Forms.WPF_DOC_HACk _RDOC;
    private readonly HipValleyMarkRepository _marksRepo;

    public Forms.WPF_DOC_HACk RDOC
    {
      get { return _RDOC; }
      set { _RDOC = value; }
    }



    public HipValleyConfigVm SAS
    {
      get { return _sas; }
      set { _sas = value; }
    }

    private HipValleyConfigVm _sas = new HipValleyConfigVm();

    public HipValleyVmTreeWindowVM(HipValleyConfigVm sas, HipValleyMarkRepository marksRepo)
    {
      _sas = sas;
      _marksRepo = marksRepo;

      InitTabs();
    }

    private string TreeImagesBasePath
    {
      get { return "PartConfiguration\\Resources\\Images\\Tree\\"; }
    }

    private void InitTabs()
    {
      HipValleyConfigVmTab tabConfigVmBaseParameters = new HipValleyConfigVmTab() { Data = _sas};
      // A missing repository, configuration or mark list gives a null Data instead of an
      // exception.
      HipValleyMarkConfigurationTab tabMarkConfigurationTab = new HipValleyMarkConfigurationTab() { Data = _marksRepo?.GetConfiguration(_sas.FrameLayerType)?.Marks?.MemberMarkParameters };
      

      ObservableCollectionEx<ITreeViewTabProvider> tabsCustomJoint = new ObservableCollectionEx<ITreeViewTabProvider>()
      {
        tabConfigVmBaseParameters,
        tabMarkConfigurationTab
        
      };
      TreeViewNodeProvider nodeCustomJointConfigVmTreeVM = new TreeViewNodeProvider("Custom Join",
        tabsCustomJoint, "CustomJoin");


      nodeCustomJointConfigVmTreeVM.Data = _sas;
      TreeNodes.Add(nodeCustomJointConfigVmTreeVM);

      SettingsChangeed(null, null);
    }

   

    /// <summary>
    /// Calls a public RefreshTabImages method on each tab through reflection, passing SAS. Tabs
    /// without that method are skipped, and an exception from one tab is caught so the other tabs
    /// still refresh.
    /// </summary>
    public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        foreach (var node in TreeNodes)
        {
          foreach (var tab in node.TabsProvider)
          {
            try
            {
              ///Use to update Images
              MethodInfo mi = tab.GetType().GetMethod("RefreshTabImages");
              mi?.Invoke(tab, new object[] { SAS });
              ///Use to update Images
            }
            catch { }
          }
        }
      }
      catch { }
    }
  }
}
