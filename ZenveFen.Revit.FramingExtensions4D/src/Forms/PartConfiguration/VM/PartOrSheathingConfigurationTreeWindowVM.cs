/*
 * Builds and maintains the configuration tree for a part or sheathing settings object. The
 * constructor stores the settings, subscribes to PropertyChanged when available, and calls
 * InitTabs, which picks a builder by the settings' runtime type. Each builder binds tab providers
 * to sub-objects of the settings through Data, groups them into TreeViewNodeProvider nodes with
 * images from pack URI folders chosen by GLOBAL_STATE, and appends them to the inherited
 * TreeNodes. SettingsChangeed then runs once, and again on every settings change, invoking
 * RefreshTabImages by reflection on each tab that has it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.SplitExtentions;
using ZenveFen.SplitExtentions.Models;
using ZenveFen.Utilities.ErrorLogUtils;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// View model for the tree window, generic over the settings type. T must be a reference type
    /// with a parameterless constructor and must implement both XML configuration interfaces. Only
    /// instances that are, or derive from, PartConfigurationVM or SheathingConfigurationVM get
    /// nodes from InitTabs; for any other T no nodes are added here.
    /// </summary>
    public class PartOrSheathingConfigurationTreeWindowVM<T> : TreeWindowVM where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// Plain backing field for RDOC; the property below reads and writes it directly and raises
        /// no change notification.
        /// </summary>
        private WPF_DOC_HACk _RDOC;
        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }
        }
        
        
        /// <summary>
        /// The settings object the tree edits. SettingsChangeed reads this property, not the field,
        /// both for its type check and as the argument it passes. Setting it after construction
        /// does not move the PropertyChanged subscription or rebuild TreeNodes; those stay tied to
        /// the object given to the constructor.
        /// </summary>
        public T SAS
        {
            get { return _sas; }
            set { _sas = value; }

        }

        /// <summary>
        /// The initializer creates a T, but field initializers run before the constructor body,
        /// which assigns its argument over it. With the default null argument, SAS therefore ends
        /// up null and InitTabs matches neither settings type.
        /// </summary>
        private T _sas = new T();
        

        /// <summary>
        /// Stores the settings, attaches the change handler, then builds the tree. InitTabs ends by
        /// calling the handler once, so tab images are refreshed at least once even if no property
        /// ever changes.
        /// </summary>
        public PartOrSheathingConfigurationTreeWindowVM(T sas = null)
        {
            _sas = sas;
            // Settings that do not implement INotifyPropertyChanged get no subscription; their
            // tabs are refreshed only by the single call that InitTabs makes.
            var notifyingSettings = _sas as INotifyPropertyChanged;
            if (notifyingSettings != null)
            {
                notifyingSettings.PropertyChanged += SettingsChangeed;
            }
            InitTabs();
        }
        /// <summary>
        /// Base pack URI for tree-node images in the part variant, read from GLOBAL_STATE on every
        /// get. Floor hosts choose between the floor metal and floor wood folders, and other hosts
        /// between the M and plain folders, in both cases by IsSteelTool. Example: a floor host
        /// with the steel tool gives the ImagesFloorMetal\\Tree\\ folder, and appending
        /// "OpeningTree.png" yields the full image URI. Each value ends in a backslash, so file
        /// names are joined by plain concatenation.
        /// </summary>
        private string TreeImagesBasePathPartConf
        {
            get
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FRAME_HOST_TYPE.FLOOR)
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal\\Tree\\"
                        : "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood\\Tree\\";
                }
                return GLOBAL_STATE.IsSteelTool()
                    ? "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM\\Tree\\"
                    : "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tree\\";
            }
        }
        /// <summary>
        /// Same four-way choice as the part variant, but the folders sit directly under Resources
        /// instead of under NonSheathingParts. A non-floor host without the steel tool gives
        /// ...\\Resources\\Images\\Tree\\.
        /// </summary>
        private string TreeImagesBasePathSheathingConf
        {
            get
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FRAME_HOST_TYPE.FLOOR)
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal\\Tree\\"
                        : "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood\\Tree\\";
                }
                return GLOBAL_STATE.IsSteelTool()
                    ? "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesM\\Tree\\"
                    : "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tree\\";
            }
        }
        /// <summary>
        /// Builds the whole tree once, from the constructor. Any exception raised while building or
        /// during the first refresh is logged and swallowed. A failure partway leaves TreeNodes
        /// holding only the nodes added before it, and construction still completes.
        /// </summary>
        private void InitTabs()
        {
            bool isVisibleTreeOrTab = true;
            try
            {
                // Floor hosts hide the connection groups unless GLOBAL_SETTINGS.OPEN_ALL_TREE is
                // set; every other host type, or OPEN_ALL_TREE being true, keeps the flag true.
                // Both builders receive the flag and apply it to the L, V and T connection nodes
                // and to the start-end free-end tabs.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FRAME_HOST_TYPE.FLOOR && !GLOBAL_SETTINGS.OPEN_ALL_TREE)
                {
                    isVisibleTreeOrTab = false;
                }
                // An as-cast: a settings object of another type yields null here, and the part
                // builder is skipped.
                PartConfigurationVM partConfigurationVM = _sas as PartConfigurationVM;
                if (partConfigurationVM != null)
                {
                    InitTabsPartConfiguration(partConfigurationVM, isVisibleTreeOrTab);
                }
                
                // Checked independently of the part cast; each cast that matches adds its own set
                // of nodes to TreeNodes.
                SheathingConfigurationVM sheathingConfigurationVM = _sas as SheathingConfigurationVM;
                if (sheathingConfigurationVM != null)
                {
                    InitTabsSheathingConfiguration(sheathingConfigurationVM, isVisibleTreeOrTab);
                }

                // Runs the refresh once with null arguments after all nodes exist. The handler
                // ignores both arguments and walks TreeNodes, so it only finds tabs once the
                // builders have filled it.
                SettingsChangeed(null, null);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
            }
        }
        
        /// <summary>
        /// Builds the part tree in this order: dimensions, layout, division profile, mark, opening,
        /// L, V, free end, T connection, CNC nailing. Most tabs are
        /// GenericMouseMoveChangeImageTabProviderBase instances built from a key, a localized
        /// caption, a pack URI folder under NonSheathingParts\\Images\\Tabs and a second key. Each
        /// tab and its node get Data pointing at the matching part of the settings.
        /// </summary>
        private void InitTabsPartConfiguration(PartConfigurationVM sas, bool isVisibleTreeOrTab)
        {   
            // Called on the settings before any tab is created or bound to them.
            sas.InitDisplayAttributes();
            var nailingPatternSettiongTabProvider = new GenericMouseMoveChangeImageTabProviderBase("SheathingDimensionsTree_Tab1", Ac.Mui.Localization.GetString("globalCaptionPartDimensions"),
             "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheatingDimensions\\",
             "SheathingDimensionsTree_Tab1");

            // The same dimension settings object becomes the Data of both this tab and the node
            // below.
            nailingPatternSettiongTabProvider.Data = sas.SheatingDimensionSettings;
            var directionsGroupNodeTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    nailingPatternSettiongTabProvider
                };
            var treeNodeGroupSheathingDimensions = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionPartDimensions"),
                directionsGroupNodeTabs,
                "SheatingDimensions");
            // The image URI is the part base folder plus a fixed file name. For example, a
            // non-floor host without the steel tool gives
            // ...NonSheathingParts\\Images\\Tree\\SheathingDimensionsTree.png.
            treeNodeGroupSheathingDimensions.ImageResourceName = TreeImagesBasePathPartConf + "SheathingDimensionsTree.png";
            treeNodeGroupSheathingDimensions.Data = sas.SheatingDimensionSettings;
            // Nodes enter TreeNodes in the order of these Add calls.
            TreeNodes.Add(treeNodeGroupSheathingDimensions);

            var sheathingLayoutGroupTab = new GenericMouseMoveChangeImageTabProviderBase("SheathingLayoutTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionPartLayout" ,""),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
           "Sheathing_LayoutTree_Tab1");

            sheathingLayoutGroupTab.Data = sas.SheatingLayoutSettings;

            var split= new SplitSettingsTabProvider();
            // SplitS is created here when missing, so the split tab is never handed settings with
            // a null SplitS. This writes the new SplitSettings into the caller's settings object.
            if (sas.SplitSettings.SplitS == null)
            {
                sas.SplitSettings.SplitS = new SplitSettings();
            }
            split.Data = sas.SplitSettings;
            
            // The layout node holds two tabs: the generic layout tab first, then the split tab.
            var sheathingLayoutNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                    sheathingLayoutGroupTab,
                    split
                 };
            var treeNodeGroupSheathingLayout = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionPartLayout"),
                sheathingLayoutNodeTabs,
                "SheathingLayout");
            treeNodeGroupSheathingLayout.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            treeNodeGroupSheathingLayout.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(treeNodeGroupSheathingLayout);

            // The division profile tab reuses the layout caption key, the SheathingLayout tab
            // folder and SheatingLayoutSettings, so this tab and the layout tab point at one and
            // the same settings object.
            var divisionProfileGroupTab = new GenericMouseMoveChangeImageTabProviderBase("DivisionProfileSingleLayerTab", FramingLocalizationUtils.GetString("globalCaptionPartLayout", ""),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
           "Sheathing_LayoutTree_Tab1");

            divisionProfileGroupTab.Data = sas.SheatingLayoutSettings;

            var divionProfileNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                    divisionProfileGroupTab,
                 };
            var treeDivisionProfile = new TreeViewNodeProvider(
                 Ac.Mui.Localization.GetString("globalCaptionDivisionProfile"),
                divionProfileNodeTabs,
                "DivisionProfile");
            // The division profile, mark and CNC nodes all reuse the SheathingLayoutTree.png
            // image.
            treeDivisionProfile.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            treeDivisionProfile.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(treeDivisionProfile);

            var sheatingMarkGroupTab = new GenericMouseMoveChangeImageTabProviderBase("SheatingMarkTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionSheathingMark" ,""),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Mark\\",
           "Sheathing_MarkTree_Tab1");

            sheatingMarkGroupTab.Data = sas.SheatingMarkSettings;

            var sheathingMarkNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                     sheatingMarkGroupTab,
                 };
            var treeNodeGroupSheathingMark = new TreeViewNodeProvider(
                 Ac.Mui.Localization.GetString("globalCaptionSheathingMark"),
                sheathingMarkNodeTabs,
                "SheathingMark");
            treeNodeGroupSheathingMark.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            treeNodeGroupSheathingMark.Data = sas.SheatingMarkSettings;
            TreeNodes.Add(treeNodeGroupSheathingMark);


            var additionalOpeningGroupProvider = new GenericMouseMoveChangeImageTabProviderBase("AdditionalOpeningOffsetTabTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionOpening", ""),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Opening\\",
           "Sheathing_OpeningTree_Tab1");

            // The opening tab and its node both carry AdditionalOpeningOffsets.
            additionalOpeningGroupProvider.Data = sas.AdditionalOpeningOffsets;

            var openingOffsetNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                     additionalOpeningGroupProvider,
                 };
            var treeOpeningGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionOpening"),
                openingOffsetNodeTabs,
                "Opening");
            treeOpeningGroup.ImageResourceName = TreeImagesBasePathPartConf + "OpeningTree.png";
            treeOpeningGroup.Data = sas.AdditionalOpeningOffsets;
            TreeNodes.Add(treeOpeningGroup);

            //L CONNECTION
            var lConnectionOuterCornerGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionOuterCorner"),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\",
           "LConnectionTree_Tab1");

            // The L and V corner tabs share the key PartConnectionSettingsTabSingleLayer and
            // differ only in caption, image folder, second key and the corner settings they bind.
            lConnectionOuterCornerGroup.Data = sas.LConnectionSettings.OuterCorner;

            var lConnectionOuterInnerGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionInnerInnerCorner" ),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\",
           "LConnectionTree_Tab2");

            lConnectionOuterInnerGroup.Data = sas.LConnectionSettings.InnerCorner;


            ObservableCollectionEx<ITreeViewTabProvider> lConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            // The inner corner is added before the outer corner, although the outer tab was
            // created first; the collection order is what the node holds.
            lConnectionGroupTabs.Add(lConnectionOuterInnerGroup);
            lConnectionGroupTabs.Add(lConnectionOuterCornerGroup);

            var treeLConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionLConnection"),
                lConnectionGroupTabs,
                "LOutterCornerInner");
            treeLConnectionGroup.ImageResourceName = TreeImagesBasePathPartConf + "LConnectionTree.png";
            treeLConnectionGroup.Data = sas.LConnectionSettings;
            // False on floor hosts unless OPEN_ALL_TREE is set.
            treeLConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeLConnectionGroup);

            //V CONNECTION
            var vConnectionOuterCornerGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionOuterCorner"),
             "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
             "LConnectionTree_Tab1");

            // Same pattern as L, but bound to VConnectionSettings. The second key
            // LConnectionTree_Tab1 is shared with the L outer-corner tab, while the image folder
            // is the V one.
            vConnectionOuterCornerGroup.Data = sas.VConnectionSettings.OuterCorner;

            var vConnectionOuterInnerGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionInnerInnerCorner"),
           "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
           "LConnectionTree_Tab2");

            vConnectionOuterInnerGroup.Data = sas.VConnectionSettings.InnerCorner;


            ObservableCollectionEx<ITreeViewTabProvider> vConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            vConnectionGroupTabs.Add(vConnectionOuterInnerGroup);
            vConnectionGroupTabs.Add(vConnectionOuterCornerGroup);

            // The third argument repeats the L node's "LOutterCornerInner".
            var treeVConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"),
                vConnectionGroupTabs,
                "LOutterCornerInner");
            treeVConnectionGroup.ImageResourceName = TreeImagesBasePathPartConf + "VConnectionTree.png";
            treeVConnectionGroup.Data = sas.VConnectionSettings;
            treeVConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeVConnectionGroup);


            //FREE END CONNECTION
            var feEndConnectionStartGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionStartEndConnection"),
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Start-End-Connection-Inner\\",
            "EndConnectionTree_Tab1");

            feEndConnectionStartGroup.Data = sas.FreeEndConnectionSettings.StartEndConnectionSheatingSettings;
            // Only this start-end tab takes the visibility flag; the free-end node and its other
            // two tabs are left visible on floor hosts.
            feEndConnectionStartGroup.IsVisible = isVisibleTreeOrTab;

            // The free-end start and end tabs use the PartConnectionSingleSettingsTabSingleLayer
            // key instead of the connection-settings key used above.
            var feFreeEndConnectionStartGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSingleSettingsTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionFreeEndStart" ,""),
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\",
            "EndConnectionTree_Tab3");

            feFreeEndConnectionStartGroup.Data = sas.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;

            var feFreeEndConnectionEndGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSingleSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionFreeEndEnd"),
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-End-Outer-Inner\\",
            "EndConnectionTree_Tab4");

            feFreeEndConnectionEndGroup.Data = sas.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;

            ObservableCollectionEx<ITreeViewTabProvider> fConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            // Tab order: start-end, free-end start, free-end end.
            fConnectionGroupTabs.Add(feEndConnectionStartGroup);
            fConnectionGroupTabs.Add(feFreeEndConnectionStartGroup);
            fConnectionGroupTabs.Add(feFreeEndConnectionEndGroup);

            var treeFConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
                fConnectionGroupTabs,
                "FConnection");
            treeFConnectionGroup.ImageResourceName = TreeImagesBasePathPartConf + "EndConnectionTree.png";
            treeFConnectionGroup.Data = sas.FreeEndConnectionSettings;
            TreeNodes.Add(treeFConnectionGroup);

            //T CONNECTION
            var GenericMouseMoveChangeImageTabProviderBase = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionTConnection"),
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\T\\",
            "TConnectionTree_Tab1");

            // A single tab bound to the whole TConnectionSettings, whereas the sheathing builder
            // binds its T tab to TConnectionSettings.Settings.
            GenericMouseMoveChangeImageTabProviderBase.Data = sas.TConnectionSettings;

            ObservableCollectionEx<ITreeViewTabProvider> tConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            tConnectionGroupTabs.Add(GenericMouseMoveChangeImageTabProviderBase);

            var treeTConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionTConnection"),
                tConnectionGroupTabs,
                "TConnection");
            treeTConnectionGroup.ImageResourceName = TreeImagesBasePathPartConf + "TConnectionTree.png";
            treeTConnectionGroup.Data = sas.TConnectionSettings;
            treeTConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeTConnectionGroup);

            // The CNC tab is a dedicated CncNailingTab, and its DisplayName is set explicitly
            // here; the sheathing builder does not set it.
            var cncTab = new CncNailingTab();
            cncTab.DisplayName = Ac.Mui.Localization.GetString("globalCaptionPartCncNailing");
            cncTab.Data = sas.CncNailingSettings;
            ObservableCollectionEx<ITreeViewTabProvider> cncTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            cncTabs.Add(cncTab);

            var cncTreeNode = new TreeViewNodeProvider(
                 Ac.Mui.Localization.GetString("globalCaptionPartCncNailing"),
                cncTabs,
                "SheathingCncNailing");
            cncTreeNode.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            // The node's Data is the layout settings, while its only tab is bound to
            // CncNailingSettings.
            cncTreeNode.Data = sas.SheatingLayoutSettings;
            // Visibility comes straight from OPEN_ALL_TREE, not from isVisibleTreeOrTab, so
            // IsVisible is false on every host type when that setting is false.
            cncTreeNode.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
            TreeNodes.Add(cncTreeNode);
        }

        /// <summary>
        /// Builds the sheathing tree in the same node order as the part builder. Most groups split
        /// into inner and outer sheathing tabs bound to InnerSheathing/OuterSheathing or to the
        /// matching per-side settings. Most tabs are dedicated provider classes rather than the
        /// generic one, and images come from TreeImagesBasePathSheathingConf.
        /// </summary>
        private void InitTabsSheathingConfiguration(SheathingConfigurationVM sas, bool isVisibleTreeOrTab)
        {
            //SHEATHING
            //SHEATHING Dimenstions
            sas.SheatingDimensionSettings.InitDisplayAttributes(false);
            // Every sub-settings object runs InitDisplayAttributes before the first provider is
            // created. Dimensions and L pass false, V passes true, and the remaining five take no
            // argument.
            sas.LConnectionSettings.InitDisplayAttributes(false);
            sas.VConnectionSettings.InitDisplayAttributes(true);
            sas.TConnectionSettings.InitDisplayAttributes();
            sas.FreeEndConnectionSettings.InitDisplayAttributes();
            sas.SheatingLayoutSettings.InitDisplayAttributes();
            sas.SheatingMarkSettings.InitDisplayAttributes();
            sas.AdditionalOpeningOffsets.InitDisplayAttributes();

            // Dimensions use one tab bound to the whole dimension settings, with no inner/outer
            // split.
            var sheatingDimensions = new SheatingDimensionsTabProvider();
            sheatingDimensions.Data = sas.SheatingDimensionSettings;
            var directionsGroupNodeTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sheatingDimensions,
                };
            var treeNodeGroupSheathingDimensions = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionSheatingDimensions"),
                directionsGroupNodeTabs,
                "SheatingDimensions");
            treeNodeGroupSheathingDimensions.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingDimensionsTree.png";
            treeNodeGroupSheathingDimensions.Data = sas.SheatingDimensionSettings;
            TreeNodes.Add(treeNodeGroupSheathingDimensions);

            // All four providers are created up front. The layout and division profile tabs bind
            // to the same InnerSheathing and OuterSheathing objects, so the two nodes share their
            // data.
            var sheatingLayoutInner = new SheatingLayoutInnerTabProvider();
            sheatingLayoutInner.Data = sas.SheatingLayoutSettings.InnerSheathing;
            var sheatingLayoutOuter = new SheatingLayoutOuterTabProvider();
            sheatingLayoutOuter.Data = sas.SheatingLayoutSettings.OuterSheathing;
            var divisionProfileInner = new DivisionProfileInnerTabProvider();
            divisionProfileInner.Data = sas.SheatingLayoutSettings.InnerSheathing;
            var divisionProfileOuter = new DivisionProfileOuterTabProvider();
            divisionProfileOuter.Data = sas.SheatingLayoutSettings.OuterSheathing;

            // Inner comes before outer here, and likewise in the division profile, mark and
            // opening nodes.
            var sheathingLayoutNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                    sheatingLayoutInner,
                    sheatingLayoutOuter,
                 };
            var treeNodeGroupSheathingLayout = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionSheathingLayout"),
                sheathingLayoutNodeTabs,
                "SheathingLayout");
            treeNodeGroupSheathingLayout.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            treeNodeGroupSheathingLayout.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(treeNodeGroupSheathingLayout);

            var divisionProfileNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                     divisionProfileInner,
                     divisionProfileOuter,
                 };
            var treeDivisionProfile = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionDivisionProfile"),
                divisionProfileNodeTabs,
                "DivisionProfile");
            treeDivisionProfile.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            treeDivisionProfile.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(treeDivisionProfile);

            // The mark tabs bind to the mark settings' own InnerSheathing and OuterSheathing.
            var sheatingMarkInner = new SheatingMarkInnerTabProvider();
            sheatingMarkInner.Data = sas.SheatingMarkSettings.InnerSheathing;
            var sheatingMarkOuter = new SheatingMarkOuterTabProvider();
            sheatingMarkOuter.Data = sas.SheatingMarkSettings.OuterSheathing;

            var sheathingMarkNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                     sheatingMarkInner,
                     sheatingMarkOuter,
                 };
            var treeNodeGroupSheathingMark = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionSheathingMark"),
                sheathingMarkNodeTabs,
                "SheathingMark");
            treeNodeGroupSheathingMark.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            treeNodeGroupSheathingMark.Data = sas.SheatingMarkSettings;
            TreeNodes.Add(treeNodeGroupSheathingMark);

            
            // The opening group follows the same inner/outer split, bound to the two sides of
            // AdditionalOpeningOffsets.
            var additionalOpeningInner = new AdditionalOpeningOffsetInnerTabProvider();
            additionalOpeningInner.Data = sas.AdditionalOpeningOffsets.InnerSheathing;
            var additionalOpeningOuter = new AdditionalOpeningOffsetOutterTabProvider();
            additionalOpeningOuter.Data = sas.AdditionalOpeningOffsets.OuterSheathing;

            var openingOffsetNodeTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>
                 {
                     additionalOpeningInner,
                     additionalOpeningOuter,
                 };
            var treeOpeningGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionOpening"),
                openingOffsetNodeTabs,
                "Opening");
            treeOpeningGroup.ImageResourceName = TreeImagesBasePathSheathingConf + "OpeningTree.png";
            treeOpeningGroup.Data = sas.AdditionalOpeningOffsets;
            TreeNodes.Add(treeOpeningGroup);

            //L CONNECTION
           
            var lConnectionOuterCornerGroup = new LOutterCornerInnerTabProvider();
            // There are four L tabs, one per corner and sheathing side, each bound to its own
            // property of LConnectionSettings.
            lConnectionOuterCornerGroup.Data = sas.LConnectionSettings.OuterCornerInnerSheatingSettings;
            var lConnectionOuterCornerOuterGroup = new LOuterCornerOuterTabProvider();
            lConnectionOuterCornerOuterGroup.Data = sas.LConnectionSettings.OuterCornerOuterSheatingSettings;
            
            var lConnectionInnerCornerOuterGroup = new LInnerCornerOuterTabProvider();
            lConnectionInnerCornerOuterGroup.Data = sas.LConnectionSettings.InnerCornerOuterSheatingSettings;
            var lConnectionOuterInnerGroup = new LInnerCornerInnerTabProvider();
            lConnectionOuterInnerGroup.Data = sas.LConnectionSettings.InnerCornerInnerSheatingSettings;

            // The T connection tab is created here but only added to a node further down. It binds
            // to TConnectionSettings.Settings rather than to the whole T settings.
            var tConnectionTab = new ConnectionTabProvider();
            tConnectionTab.Data = sas.TConnectionSettings.Settings;


            ObservableCollectionEx<ITreeViewTabProvider> lConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            // The added order differs from the creation order: outer-corner inner, inner-corner
            // inner, outer-corner outer, inner-corner outer. This puts both inner-sheathing tabs
            // first.
            lConnectionGroupTabs.Add(lConnectionOuterCornerGroup);
            lConnectionGroupTabs.Add(lConnectionOuterInnerGroup);
            
            lConnectionGroupTabs.Add(lConnectionOuterCornerOuterGroup);
            lConnectionGroupTabs.Add(lConnectionInnerCornerOuterGroup);

            var treeLConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionLConnection"),
                lConnectionGroupTabs,
                "LOutterCornerInner");
            treeLConnectionGroup.ImageResourceName = TreeImagesBasePathSheathingConf + "LConnectionTree.png";
            treeLConnectionGroup.Data = sas.LConnectionSettings;
            treeLConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeLConnectionGroup);

            //V CONNECTION
            var vConnectionOuterCornerInnerSheating = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionOuterInnerSheating"),
                 "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
             "LConnectionTree_Tab1");

            // The V tabs use the generic provider with the PartConnectionSettingsTab key and image
            // folders under Resources\\Images\\Tabs\\V, not the NonSheathingParts folders used by
            // the part builder.
            vConnectionOuterCornerInnerSheating.Data = sas.VConnectionSettings.OuterCornerInnerSheatingSettings;

            var vConnectionOuterCornerOuterSheating = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionOuterOutterSheating"),
                 "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Outer-Sheating\\",
             "LConnectionTree_Tab3");

            vConnectionOuterCornerOuterSheating.Data = sas.VConnectionSettings.OuterCornerOuterSheatingSettings;

            var vConnectionInnerCornerOuterSheating = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionInnerOuterSheating"),
              "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Outer-Sheating\\",
             "LConnectionTree_Tab4");

            vConnectionInnerCornerOuterSheating.Data = sas.VConnectionSettings.InnerCornerOuterSheatingSettings;

            var vConnectionOuterInnerGroup = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionInnerInnerSheating"),
             "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
             "LConnectionTree_Tab2");

            vConnectionOuterInnerGroup.Data = sas.VConnectionSettings.InnerCornerInnerSheatingSettings;


            ObservableCollectionEx<ITreeViewTabProvider> vConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            // Same grouping as L: both inner-sheathing tabs first, then both outer-sheathing tabs.
            vConnectionGroupTabs.Add(vConnectionOuterCornerInnerSheating);
            vConnectionGroupTabs.Add(vConnectionOuterInnerGroup);
            vConnectionGroupTabs.Add(vConnectionOuterCornerOuterSheating);
            vConnectionGroupTabs.Add(vConnectionInnerCornerOuterSheating);

            // As in the part builder, the third argument repeats the L node's
            // "LOutterCornerInner".
            var treeVConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"),
                vConnectionGroupTabs,
                "LOutterCornerInner");
            treeVConnectionGroup.ImageResourceName = TreeImagesBasePathSheathingConf + "VConnectionTree.png";
            treeVConnectionGroup.Data = sas.VConnectionSettings;
            treeVConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeVConnectionGroup);


            //FREE END CONNECTION
            var feEndConnectionStartGroupInner = new FreeStartEndInner();
            // Both start-end tabs take the visibility flag, like the single start-end tab of the
            // part builder; the free-end start and end tabs stay visible.
            feEndConnectionStartGroupInner.Data = sas.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings;
            feEndConnectionStartGroupInner.IsVisible = isVisibleTreeOrTab;

            var feEndConnectionStartGroupOuter = new FreeStartEndOuter();
            feEndConnectionStartGroupOuter.Data = sas.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings;
            feEndConnectionStartGroupOuter.IsVisible = isVisibleTreeOrTab;

            var feFreeEndConnectionStartGroup = new FreeEndStartTabProvider();
            feFreeEndConnectionStartGroup.Data = sas.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;

            var feFreeEndConnectionEndGroup = new FreeEndEndTabProvider();
            feFreeEndConnectionEndGroup.Data = sas.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;

            ObservableCollectionEx<ITreeViewTabProvider> fConnectionGroupTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            // Tab order: start-end inner, start-end outer, free-end start, free-end end.
            fConnectionGroupTabs.Add(feEndConnectionStartGroupInner);
            fConnectionGroupTabs.Add(feEndConnectionStartGroupOuter);

            fConnectionGroupTabs.Add(feFreeEndConnectionStartGroup);
            fConnectionGroupTabs.Add(feFreeEndConnectionEndGroup);

            var treeFConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
                fConnectionGroupTabs,
                "FConnection");
            treeFConnectionGroup.ImageResourceName = TreeImagesBasePathSheathingConf + "EndConnectionTree.png";
            treeFConnectionGroup.Data = sas.FreeEndConnectionSettings;
            TreeNodes.Add(treeFConnectionGroup);

            //TConnection
            ObservableCollectionEx<ITreeViewTabProvider> tConnectionGroupTabs =
                 new ObservableCollectionEx<ITreeViewTabProvider>();

            // tConnectionTab, created in the L section, becomes the only tab of the T node.
            tConnectionGroupTabs.Add(tConnectionTab);

            var treeTConnectionGroup = new TreeViewNodeProvider(
                Ac.Mui.Localization.GetString("globalCaptionTConnection"),
                tConnectionGroupTabs,
                "TConnection");
            treeTConnectionGroup.ImageResourceName = TreeImagesBasePathSheathingConf + "TConnectionTree.png";
            treeTConnectionGroup.Data = sas.TConnectionSettings;
            treeTConnectionGroup.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(treeTConnectionGroup);

            // Unlike in the part builder, DisplayName is not set on this CncNailingTab.
            var cncTab = new CncNailingTab();
            cncTab.Data = sas.CncNailingSettings;
            ObservableCollectionEx<ITreeViewTabProvider> cncTabs =
                new ObservableCollectionEx<ITreeViewTabProvider>();

            cncTabs.Add(cncTab);

            var cncTreeNode = new TreeViewNodeProvider(
                 Ac.Mui.Localization.GetString("globalCaptionSheathingCncNailing"),
                cncTabs,
                "SheathingCncNailing");
            // As in the part builder, the node carries the layout settings while its tab carries
            // the CNC settings, and visibility follows OPEN_ALL_TREE alone.
            cncTreeNode.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            cncTreeNode.Data = sas.SheatingLayoutSettings;
            cncTreeNode.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
            TreeNodes.Add(cncTreeNode);
        }

        /// <summary>
        /// Refreshes tab images across the whole tree. It ignores sender and e, so one property
        /// change refreshes every tab in every node, not just the affected one. Tabs are found by
        /// reflection rather than through an interface, so any provider with a public
        /// RefreshTabImages method takes part and the rest are skipped.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            // The outer try swallows anything thrown by the enumeration itself, such as a null
            // TabsProvider, so the handler does not throw back into whatever raised
            // PropertyChanged.
            try
            {
                // Iterates TreeNodes and each node's TabsProvider as they stand at the moment of
                // the call.
                foreach (var treeNode in TreeNodes)
                {
                    foreach (var tabProvider in treeNode.TabsProvider)
                    {
                        // Each tab is wrapped separately. Any exception from the lookup or from
                        // inside RefreshTabImages (which Invoke wraps in
                        // TargetInvocationException) is swallowed, and the loop moves on to the
                        // next tab.
                        try
                        {
                            // GetMethod by name finds only public methods and returns null when
                            // there is none, so such a tab is skipped. If a type has several
                            // overloads with that name, GetMethod throws, and the inner catch
                            // skips just that tab.
                            var refreshTabImages = (tabProvider as dynamic).GetType().GetMethod("RefreshTabImages");
                            if (refreshTabImages != null)
                            {
                                // The type check reads SAS, so settings of any other type never
                                // trigger a refresh, even when a tab offers the method.
                                if (SAS is PartConfigurationVM ||
                                    SAS is SheathingConfigurationVM)
                                {
                                    // Passes the current SAS as the single argument, so a
                                    // matching RefreshTabImages must take one parameter the
                                    // settings object can be assigned to.
                                    refreshTabImages.Invoke((tabProvider as dynamic), new object[] {SAS});
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
            
        }
    }
}
