/*
 * Builds the navigation tree for the advanced CNC export settings window and keeps the tab images
 * in step with the settings object it edits. The constructor stores the given AdvancedConfigVM and
 * subscribes to its PropertyChanged event, then InitTabs adds one tree node per section whose
 * visibility flag is set. Each node holds a single tab, and both share the same settings
 * sub-object as their Data. The sheathing and siding nailing sections first load the persisted
 * filter rules into the supplied filtering view models, then attach those view models to the
 * settings. On every settings change, each tab's RefreshTabImages method is looked up by name and
 * called with the current SAS.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
  using System;
  using System.Reflection;
  using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
  using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
  using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
  using ZenveFen.Revit.FramingExtensions4D.Forms;
  using ZenveFen.Revit.WPFStyles.ObservableCollections;
  using Autodesk.Revit.DB;
  using Ac.Mui;
  using ZenveFen.Common.Filtering.Model;
  using System.ComponentModel;

  /// <summary>
  /// Tree window view model whose TreeNodes, inherited from TreeWindowVM, are filled once by the
  /// constructor. Each node is a TreeViewNodeProvider whose TabsProvider holds exactly one tab.
  /// </summary>
  public class AdvancedConfigTreeWindowVM : TreeWindowVM
  {
    private WPF_DOC_HACk _RDOC;
    public WPF_DOC_HACk RDOC { get => _RDOC; set => _RDOC = value; }
    /// <summary>
    /// The settings object every tab and node edits; RefreshTabImages receives whatever this
    /// property holds at the moment of the change event. The PropertyChanged subscription is made
    /// only in the constructor, on the instance passed there, so assigning a new object here does
    /// not move the subscription to it.
    /// </summary>
    public AdvancedConfigVM SAS { get => _sas; set => _sas = value; }
    AdvancedConfigVM _sas = new AdvancedConfigVM();

    /// <summary>
    /// The three sheathing filtering view models are dereferenced without a null check whenever
    /// their tab is visible, so they must be non-null in that case. Only sidingNailersFilteringVm
    /// may be null, which simply leaves the Siding Nailing node out.
    /// </summary>
    public AdvancedConfigTreeWindowVM(
        AdvancedConfigVM sas,
        FilteringBy3ViewModel<Element,Parameter, object> sidingNailersFilteringVm,
        FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingNailersFilteringVm,
        FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingNailersFilteringVm, 
        FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingFilteringVm,
        FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingFilteringVm,
        AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings
      )
    {
      // _sas must be assigned before InitTabs, because every tab, node and filter restore in
      // InitTabs reads its sub-settings from it; otherwise they would bind to the default instance
      // created by the field initializer.
      _sas = sas;
      _sas.PropertyChanged += SettingsChangeed;
      InitTabs(
          sidingNailersFilteringVm, 
          exteriorSheatingNailersFilteringVm, 
          interiorSheatingNailersFilteringVm, 
          exteriorSheatingFilteringVm, 
          interiorSheatingFilteringVm,
          advancedExportSettingsVisibilitySettings);
    }

    /// <summary>
    /// Pack URI prefix for the tree icons; each node appends a file name to it, for example base
    /// path plus "SidingNailingTree.png".
    /// </summary>
    string TreeImagesBasePath => "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component" + @"\Forms\PartConfiguration\Resources\Images\Tree\";

    /// <summary>
    /// Adds nodes in a fixed order, skipping each section whose visibility flag is false. For
    /// example, with only MainFrameTabVisible and SidingNailingConfigTabVisible set and a non-null
    /// siding view model, TreeNodes ends up with Main Frame followed by Siding Nailing. The method
    /// ends with one manual refresh pass so that the tab images match the starting settings before
    /// any change event fires.
    /// </summary>
    void InitTabs(
      FilteringBy3ViewModel<Element, Parameter, object> sidingNailersFilteringVm,
      FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingNailersFilteringVm,
      FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingNailersFilteringVm,
      FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingFilteringVm,
      FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingFilteringVm,
      AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings
    )
    {
      //Element Identification (CaptionId: globalCaptionElementIdNameConfig)
      if (advancedExportSettingsVisibilitySettings.ElementIdNameConfigTabVisible)
      {
        // The tab and the node built below share the same settings object as Data, so edits made
        // through the tab are seen through the node as well.
        var elementIdNamingConfigTab = new ElementNamingConfigTab{
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.ElementIdNameSettings
        };
        // The caption is looked up by resource key, with the English text passed as the second
        // argument.
        var elementIdNameCaption = Localization.GetString("globalCaptionElementIdNameConfig","Element Identification");
        // Each node gets its own collection holding just this one tab; SettingsChangeed later
        // iterates it as the node's TabsProvider.
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(elementIdNamingConfigTab);

        // The third argument is the node's identifier string. Every node receives the same
        // visibility settings object, which is the one whose flags chose the nodes in this method.
        var elementIdNamingNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(elementIdNameCaption, selectorNodeId, "ElementIdNameConfig");
        elementIdNamingNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        elementIdNamingNodeProvider.ImageResourceName = TreeImagesBasePath + "ElementIdTree.png";
        elementIdNamingNodeProvider.Data = _sas.ElementIdNameSettings; 
        TreeNodes.Add(elementIdNamingNodeProvider);
      }

      //Main Frame (CaptionId: globalCaptionMainFrame)
      if (advancedExportSettingsVisibilitySettings.MainFrameTabVisible)
      {
        var padsNailingConfigTab = new PadsNailingConfigTab
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.MainFrameConfig
        };
        var mainFrameCaption = Localization.GetString("globalCaptionMainFrame","Main Frame");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(padsNailingConfigTab);

        var mainFrameNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(mainFrameCaption, selectorNodeId, "MainFrameConfig");
        mainFrameNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        mainFrameNodeProvider.ImageResourceName = TreeImagesBasePath + "ElementIdTree.png";
        mainFrameNodeProvider.Data = _sas.MainFrameConfig; 
        TreeNodes.Add(mainFrameNodeProvider);
      }

      //Membrane Nailing (CaptionId: globalCaptionMembraneNailingConfig)
      if (advancedExportSettingsVisibilitySettings.MembraneNailingConfigTabVisible)
      {
        var membraneNailingConfigTab = new MembraneNailingConfigTab
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.MembraneNailingSettings
        };
        var membraneNailingConfigCaption = Localization.GetString("globalCaptionMembraneNailingConfig","Membrane Nailing");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(membraneNailingConfigTab);

        var membraneNailingNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(membraneNailingConfigCaption, selectorNodeId, "MembraneNailingConfig");
        membraneNailingNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        membraneNailingNodeProvider.ImageResourceName = TreeImagesBasePath + "MembraneNailingTree.png";
        membraneNailingNodeProvider.Data = _sas.MembraneNailingSettings;
        TreeNodes.Add(membraneNailingNodeProvider);
      }

      //Interior Sheating Nailing/Stampling  (CaptionId: globalCaptionInteriorSheathingNailingStampling)
      if (advancedExportSettingsVisibilitySettings.InteriorSheatingNailingTabVisible)
      {
        // Restores the three persisted nailer filter rules into Filter1 to Filter3 by position,
        // index 0 to 2. When FilterRules or Filters is null, the null-conditional chain passes
        // null to SetValuesByConfig instead of throwing.
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingNailersFilteringVm.Filter1, _sas.SheatingInteriorNailingSettings.FilterRules?.Filters?[0]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingNailersFilteringVm.Filter2, _sas.SheatingInteriorNailingSettings.FilterRules?.Filters?[1]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingNailersFilteringVm.Filter3, _sas.SheatingInteriorNailingSettings.FilterRules?.Filters?[2]);
        // Attached only after the three filters have been loaded, so the settings object holds the
        // view model with its restored values rather than empty ones.
        _sas.SheatingInteriorNailingSettings.NailersFilteringVM = interiorSheatingNailersFilteringVm;

        // Same positional restore, this time for the parts filter rules, going into a separate
        // filtering view model.
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingFilteringVm.Filter1, _sas.SheatingInteriorNailingSettings.PartsFilterRules?.Filters?[0]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingFilteringVm.Filter2, _sas.SheatingInteriorNailingSettings.PartsFilterRules?.Filters?[1]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(interiorSheatingFilteringVm.Filter3, _sas.SheatingInteriorNailingSettings.PartsFilterRules?.Filters?[2]);
        _sas.SheatingInteriorNailingSettings.PartsFilteringVM = interiorSheatingFilteringVm;

        // The constructor takes a caption key and its English text twice, and both pairs are the
        // same here. The tab's Data is the same interior settings object that now holds both
        // filtering view models.
        var interiorSheatingNailersTab = new InteriorSheatingNailingTab("globalCaptionInteriorSheathingNailingStampling","Interior Sheating Nailing/Stampling", "globalCaptionInteriorSheathingNailingStampling","Interior Sheating Nailing/Stampling")
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.SheatingInteriorNailingSettings
        };

        var interiorSheatingNailersConfigCaption = Localization.GetString("globalCaptionInteriorSheathingNailingStampling","Interior Sheating Nailing/Stampling");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(interiorSheatingNailersTab);

        var interiorSheatingNailersNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(interiorSheatingNailersConfigCaption, selectorNodeId, "InteriorSheatingNailing");
        interiorSheatingNailersNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        interiorSheatingNailersNodeProvider.ImageResourceName = TreeImagesBasePath + "SheathingLayoutTree.png";
        interiorSheatingNailersNodeProvider.Data = _sas.SheatingInteriorNailingSettings;
        TreeNodes.Add(interiorSheatingNailersNodeProvider);
      }

      // Mirrors the interior sheathing block, using the exterior settings and the two exterior
      // filtering view models.
      if (advancedExportSettingsVisibilitySettings.ExteriorSheatingNailingTabVisible)
      {
        // Positional restore of the exterior nailer filters; a null FilterRules or Filters passes
        // null, as in the interior block.
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingNailersFilteringVm.Filter1, _sas.SheatingExteriorNailingSettings.FilterRules?.Filters?[0]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingNailersFilteringVm.Filter2, _sas.SheatingExteriorNailingSettings.FilterRules?.Filters?[1]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingNailersFilteringVm.Filter3, _sas.SheatingExteriorNailingSettings.FilterRules?.Filters?[2]);
        _sas.SheatingExteriorNailingSettings.NailersFilteringVM = exteriorSheatingNailersFilteringVm;

        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingFilteringVm.Filter1, _sas.SheatingExteriorNailingSettings.PartsFilterRules?.Filters?[0]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingFilteringVm.Filter2, _sas.SheatingExteriorNailingSettings.PartsFilterRules?.Filters?[1]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(exteriorSheatingFilteringVm.Filter3, _sas.SheatingExteriorNailingSettings.PartsFilterRules?.Filters?[2]);
        // After this the exterior settings carry both live filtering view models, attached in the
        // same order as in the interior block.
        _sas.SheatingExteriorNailingSettings.PartsFilteringVM = exteriorSheatingFilteringVm;

        var exteriorSheatingNailersTab = new ExteriorSheatingNailingTab("globalCaptionExteriorSheathingNailingStampling","Exterior Sheating Nailing/Stampling", "globalCaptionExteriorSheathingNailingStampling","Exterior Sheating Nailing/Stampling")
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.SheatingExteriorNailingSettings
        };

        var exteriorSheatingNailersConfigCaption = Localization.GetString("globalCaptionExteriorSheathingNailingStampling","Exterior Sheating Nailing/Stampling");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(exteriorSheatingNailersTab);

        var exteriorSheatingNailersNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(exteriorSheatingNailersConfigCaption, selectorNodeId, "ExteriorSheatingNailing");
        exteriorSheatingNailersNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        exteriorSheatingNailersNodeProvider.ImageResourceName = TreeImagesBasePath + "SheathingLayoutTree.png";
        exteriorSheatingNailersNodeProvider.Data = _sas.SheatingExteriorNailingSettings;
        TreeNodes.Add(exteriorSheatingNailersNodeProvider);
      }

      //Sheathing Trimming (CaptionId: globalCaptionSheetingTrimmingConfig)
      if (advancedExportSettingsVisibilitySettings.SheetingTrimmingConfigTabVisible)
      {
        var sheetingTrimmingSettingsTab = new SheetingTrimmingConfigTab
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.SheetingTrimmingSettings
        };
        var sheetingTrimmingConfigCaption = Localization.GetString("globalCaptionSheetingTrimmingConfig","Sheathing Trimming");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(sheetingTrimmingSettingsTab);

        var sheetingTrimmingNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(sheetingTrimmingConfigCaption, selectorNodeId, "SheetingTrimmingConfig");
        sheetingTrimmingNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        sheetingTrimmingNodeProvider.ImageResourceName = TreeImagesBasePath + "OpeningTrimmingTree.png";
        sheetingTrimmingNodeProvider.Data = _sas.SheetingTrimmingSettings; 
        TreeNodes.Add(sheetingTrimmingNodeProvider);
      }

      //Position Marking (CaptionId: globalCaptionNailersMarkingConfig)
      if (advancedExportSettingsVisibilitySettings.NailersMarkingConfigTabProviderVisible)
      {
        var nailersMarkingSettingsTab = new NailersMarkingConfigTabProvider
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.NailersMarkingSettings
        };
        var nailersMarkingConfigCaption = Localization.GetString("globalCaptionNailersMarkingConfig","Position Marking");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(nailersMarkingSettingsTab);

        var nailersMarkingNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(nailersMarkingConfigCaption, selectorNodeId, "NailersMarkingConfig");
        nailersMarkingNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        nailersMarkingNodeProvider.ImageResourceName = TreeImagesBasePath + "NailersMarkingTree.png";
        nailersMarkingNodeProvider.Data = _sas.NailersMarkingSettings; 
        TreeNodes.Add(nailersMarkingNodeProvider);
      }

      //Siding Trimming (CaptionId: globalCaptionSidingTrimmingConfig)
      if (advancedExportSettingsVisibilitySettings.SidingTrimmingConfigTabVisible)
      {
        var sidingTrimmingSettingsTab = new SidingTrimmingConfigTab
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.SidingTrimmingSettings
        };
        var sidingTrimmingConfigCaption = Localization.GetString("globalCaptionSidingTrimmingConfig","Siding Trimming");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>();
        selectorNodeId.Add(sidingTrimmingSettingsTab);

        var sidingTrimmingNodeProvider = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(sidingTrimmingConfigCaption, selectorNodeId, "SidingTrimmingConfig");
        sidingTrimmingNodeProvider.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        sidingTrimmingNodeProvider.ImageResourceName = TreeImagesBasePath + "SidingTrimmingTree.png";
        sidingTrimmingNodeProvider.Data = _sas.SidingTrimmingSettings; 
        TreeNodes.Add(sidingTrimmingNodeProvider);
      }

      // This is the only section whose visibility also depends on a non-null filtering view model;
      // a null one drops the node even when the flag is set.
      if (sidingNailersFilteringVm != null && advancedExportSettingsVisibilitySettings.SidingNailingConfigTabVisible)
      {
        // Restores the three siding nailer filter rules by index, with the same null handling as
        // the sheathing blocks.
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(sidingNailersFilteringVm.Filter1, _sas.SidingNailingSettings.FilterRules?.Filters?[0]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(sidingNailersFilteringVm.Filter2, _sas.SidingNailingSettings.FilterRules?.Filters?[1]);
        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(sidingNailersFilteringVm.Filter3, _sas.SidingNailingSettings.FilterRules?.Filters?[2]);
        // Siding settings expose a single FilteringVM property, unlike the sheathing settings,
        // which have separate nailer and parts view models.
        _sas.SidingNailingSettings.FilteringVM = sidingNailersFilteringVm;

        var nailersTab = new SidingNailingConfigTab
        {
          TabOutterImageVisible = false,
          GroupBoxDisplayName = null,
          Data = _sas.SidingNailingSettings
        };

        var nailersConfigCaption = Localization.GetString("globalCaptionSidingNailingConfig","Siding Nailing");
        var selectorNodeId = new ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>(); 
        selectorNodeId.Add(nailersTab);
        
        var nailersConfigNode = new ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider(nailersConfigCaption, selectorNodeId, "SidingNailingConfig");
        nailersConfigNode.VisibilitySettings = advancedExportSettingsVisibilitySettings;
        nailersConfigNode.ImageResourceName = TreeImagesBasePath + "SidingNailingTree.png";
        nailersConfigNode.Data = _sas.SidingNailingSettings;
        TreeNodes.Add(nailersConfigNode);
      }

      // Runs the same refresh pass that change events trigger. Null sender and args are fine
      // because the handler ignores both.
      SettingsChangeed(null, null);
    }

    /// <summary>
    /// Runs on every PropertyChanged raised by the settings passed to the constructor, whatever
    /// property changed, and refreshes every tab of every node. The sender and event args are not
    /// used; the current SAS is what gets passed on.
    /// </summary>
    public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
    {
      // The outer catch covers failures while enumerating TreeNodes or a node's TabsProvider. Such
      // a failure ends the whole pass without any notice.
      try
      {
        foreach(var node in TreeNodes)
        {
          foreach (var tab in node.TabsProvider)
          {
            try
            {
              // GetMethod(string) finds only public methods and looks them up on the tab's runtime
              // type, so tab classes are not required to share an interface for this. If a tab has
              // no such method, mi is null and Invoke throws. The inner catch absorbs that, and
              // also ambiguous-overload or argument mismatches, so the loop moves on to the next
              // tab.
              MethodInfo mi = tab.GetType().GetMethod("RefreshTabImages");
              // RefreshTabImages must take exactly one parameter that can accept an
              // AdvancedConfigVM; any other signature throws here, the inner catch swallows it,
              // and that tab's images stay as they were.
              mi.Invoke(tab, new Object[] { SAS });
            }
              catch {  }
            }
        }
      }
      catch {  }
    }
  }
}
