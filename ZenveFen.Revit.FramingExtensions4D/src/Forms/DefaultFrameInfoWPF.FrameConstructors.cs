/*
 * Builds the framing window's tree of nodes, each holding a list of tabs (rule-parameter
 * providers), either from a stored framing configuration or from an existing TotalFrame being
 * modified. Both constructors first chain to the host-type-and-filter constructor, fill the shared
 * view-model fields, then append nodes to treeTabs, all created collapsed. The nogging managers
 * are rebuilt through the Refresh*NoggingManagers delegates, which capture each constructor's
 * document, cache, configuration type and material. ReTriggerBeamTypes reads the bracing
 * view-model fields, so both constructors call it only after those fields are set, and the
 * configuration-type re-initialisation comes last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using ZenveFen.Revit.FramingExtensions4D.Forms.VM;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Builds the framing configuration window's tree from the configuration (mode 0, whose
        /// values PersistDefaultSettings writes back): the common settings, the wall framing, the
        /// opening ranges, the L, T, free and V joins, the ridge, the noggings and the bracing, as
        /// the tree's nodes are tagged.
        /// </summary>
        public DefaultFrameInfoWPF(FrameConfigurationInfo configuration, Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,
            MainWindow mainWindow, FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls)
            : this(ft, configuration.DefaultWallFrame.Filter)
        {
            _formWindow = mainWindow;
            _mode = 0;
            _defaultsFrameInfo = configuration;
            _doc = doc;
            _refreshControls = refreshControls;

            // EnableFormulasForWoodElements becomes the extend-ends flag passed to every join,
            // nogging and bracing view-model below, except the cut-openings noggings, which always
            // get false.
            ToolSettings toolSettings = configuration.DefaultWallFrame.ToolsSettings;
            bool extendEndsEnabled = toolSettings.EnableFormulasForWoodElements;
            // The material is read from global state once here and reused for the tool settings,
            // plates, ridge and nogging rule parameters, so every tab is built for the same
            // material.
            StructuralMaterialType mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();

            // Must exist before the first AddTreeNode call, which adds straight into this
            // collection.
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The common page holds the configuration type and material that the window's combo
            // boxes show; its changes go through PropertyChanged.
            commonSettingsVM = new CommonFramingSettingsVM(configuration.DefaultCommonFramingSettings, _typesFilter, ct) { DisplayName = treeInfo.CommonSettings.DisplayName };
            commonSettingsVM.CreateRuleParameters(doc, beamCache, ct);
            commonSettingsVM.RuleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChanged));

            // The instance and type tool-settings view-models share the same ToolSettings object
            // and differ in the last CreateRuleParameters argument (false for instance, true for
            // type).
            instanceToolSettingsVM = new InstanceToolSettingsVM(toolSettings, ct);
            instanceToolSettingsVM.CreateRuleParameters(doc, mt, false);
            // The type tool-settings view-model receives ShowHideTypesFilterTab as its callback,
            // while the filter tab's starting visibility is taken from ActivateTypesFilter further
            // down.
            typeToolSettingsVM = new TypeToolSettingsVM(toolSettings, doc, ShowHideTypesFilterTab);
            typeToolSettingsVM.CreateRuleParameters(doc, mt, true);
            // Only this constructor assigns _configurationsFilter; the frame constructor leaves it
            // untouched.
            _configurationsFilter = FrameConfigurationsFilterVm.Get();

            // The width tab of the common node stands for the FM type tab.
            AddTreeNode(treeInfo.CommonSettings, "CommonSettings", new IRuleParameterExtendedProvider[] { commonSettingsVM, typeToolSettingsVM, new CommWindowWidthTab("FM_TYPE") });

            // The stud, offsets and common wall view-models take the same two prefix strings; the
            // stud one also gets the types filter, the event aggregator and true.
            _defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "    ", beamCache, _typesFilter, ct, _eventAggregator, true);
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(toolSettings, doc, "", "    ");
            _defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "    ");
            // The handler is attached before the manual call below, so VerticalStudPropertyChanged
            // sees the spacing type loaded from the configuration once and the dependent stud
            // parameters start in step with it.
            _defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = VerticalStudPropertyChanged;
            try
            {
                // First throws when no rule is named "ruleStudSpacingVM", and the cast throws when
                // its value is not a VerticalSpacingVM; the empty catch then skips the sync and
                // construction carries on.
                RuleParameterExtended rule = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");
                rule.ValueString = ((VerticalSpacingVM)rule.ValueObject).StudSpacingType.ToString();
                VerticalStudPropertyChanged(rule, null);
            }
            catch { }
            // The offsets parameters are appended to the common wall info's list so the common tab
            // shows both groups; they stay in the offsets view-model's own list as well.
            foreach (RuleParameterExtended param in _defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(param);
            }

            // Here FilterTypesVm uses the two-argument CreateCustomJoinRuleParameters overload,
            // whereas the frame constructor passes an extra true.
            _filterTypesVm = new FilterTypesVm(_typesFilter, null) { IsVisible = toolSettings.ActivateTypesFilter };
            _filterTypesVm.CreateCustomJoinRuleParameters(doc, beamCache);

            // The plate manager receives the whole defaults info and the event aggregator; its
            // tabs are placed between the stud tab and the types-filter tab.
            _plateVmsManager = new PlateVmsManager(doc, _defaultsFrameInfo, _eventAggregator);
            _plateVmsManager.Create(beamCache, ct, mt, _typesFilter);

            // Tab order of the wall framing node: common, studs, plates, types filter, instance
            // tool settings. The frame constructor builds the same order.
            var wallFraming = new List<IRuleParameterExtendedProvider> { _defaultsFrameInfo.DefaultWallCommonInfo, _defaultsFrameInfo.DefaultVerticalStudsInfo };
            wallFraming.AddRange(_plateVmsManager.GetTabs());
            wallFraming.Add(_filterTypesVm);
            wallFraming.Add(instanceToolSettingsVM);
            AddTreeNode(treeInfo.WallFraming, "WallFraming", wallFraming);

            // Each opening node shows the ranges of its openings and of their joins.
            AddTreeNode(treeInfo.WindowFraming, "WindowFraming", new IRuleParameterExtendedProvider[] { new CommWindowWidthTab("WindowFraming"), new CommWindowWidthTab("WindowWindowJoin") });
            AddTreeNode(treeInfo.DoorFraming, "DoorFraming", new IRuleParameterExtendedProvider[] { new CommWindowWidthTab("DoorFraming"), new CommWindowWidthTab("DoorWindowJoin") });
            AddTreeNode(treeInfo.OpeningFraming, "OpeningFraming", new IRuleParameterExtendedProvider[] { new CommWindowWidthTab("OpeningFraming") });

            // Two L-join view-models, one for WallJoinType.L and one for WallJoinType.LI, share a
            // single LConnection node, in that order.
            lJoinInfoOuter = new LJoinInfoVM(WallJoinType.L, _typesFilter, extendEndsEnabled, _eventAggregator);
            lJoinInfoOuter.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, ct);
            lJoinInfoInternal = new LJoinInfoVM(WallJoinType.LI, _typesFilter, extendEndsEnabled, _eventAggregator);
            lJoinInfoInternal.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, ct);
            AddTreeNode(treeInfo.LConnection, "LConnection", new IRuleParameterExtendedProvider[] { lJoinInfoOuter, lJoinInfoInternal });

            tJoinInfo = new TJoinInfoVM(_typesFilter, extendEndsEnabled, _eventAggregator);
            tJoinInfo.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, ct);
            AddTreeNode(treeInfo.TConnection, "TConnection", new IRuleParameterExtendedProvider[] { tJoinInfo });

            FreeJoinsManager = new FJoinsVmManager();
            // Nine free join types, each with its own FJoinInfoWPF; the array order is the order
            // of the tabs in the FConnection node.
            foreach (var joinType in new[] { WallJoinType.F, WallJoinType.FTS, WallJoinType.FS, WallJoinType.FE, WallJoinType.FLE, WallJoinType.FLI, WallJoinType.FTI, WallJoinType.FWS, WallJoinType.FWE })
            {
                var fGroup = new FJoinInfoWPF(joinType, _typesFilter, extendEndsEnabled, _eventAggregator);
                fGroup.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, ct);
                FreeJoinsManager.Add(fGroup);
            }
            AddTreeNode(treeInfo.FConnection, "FConnection", FreeJoinsManager.ViewModels);

            VJoinsManager = new VJoinsVmManager();
            // Four V join types (V, VI, VFI, VFE), each with its own view-model, make up the
            // VConnection node in this order.
            foreach (var joinType in new[] { WallJoinType.V, WallJoinType.VI, WallJoinType.VFI, WallJoinType.VFE })
            {
                var vGroup = new VJoinInfoWPF(joinType, _typesFilter, extendEndsEnabled, _eventAggregator);
                vGroup.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, ct);
                VJoinsManager.Add(vGroup);
            }
            AddTreeNode(treeInfo.VConnection, "VConnection", VJoinsManager.ViewModels);

            // The ridge manager works on RidgeSettings alone and gets no types filter, unlike the
            // plate manager.
            _ridgeVmsManager = new RidgeVmsManager(_doc, _defaultsFrameInfo.RidgeSettings, _eventAggregator);
            _ridgeVmsManager.Create(beamCache, ct, mt);
            AddTreeNode(treeInfo.Ridge, "Ridge", _ridgeVmsManager.GetTabs());

            // As for a frame, a refresh rebuilds the managers from the configuration's rows.
            RefreshStandardNoggingManagers = () => { StandartNoggingsManager = CreateNoggingsManager(_defaultsFrameInfo.NoggingsConfiguration, TypeOfNogging.LongNogging, extendEndsEnabled, doc, beamCache, ct, mt); };
            RefreshVerticalNoggingManagers = () => { VerticalNoggingsManager = CreateNoggingsManager(_defaultsFrameInfo.VerticalNoggingsConfiguration, TypeOfNogging.VerticalNogging, extendEndsEnabled, doc, beamCache, ct, mt); };
            // Calling the delegates once here builds the first standard and vertical managers, so
            // these two properties are set before the nodes below read their ViewModels.
            RefreshStandardNoggingManagers();
            RefreshVerticalNoggingManagers();
            // Vertical free and cut-opening noggings get no refresh delegate here; cut openings
            // are built with extend-ends off.
            VerticalFreeNoggingsManager = CreateNoggingsManager(_defaultsFrameInfo.VerticalFreeNoggingsConfiguration, TypeOfNogging.VerticalFreeNogging, extendEndsEnabled, doc, beamCache, ct, mt);
            CutOpeningNoggingsManager = CreateNoggingsManager(_defaultsFrameInfo.CutOpeningsConfiguration, TypeOfNogging.CutOpeningsNogging, false, doc, beamCache, ct, mt);

            // The node returned by AddTreeNode goes back to its manager; null is passed because no
            // frame exists in this mode.
            StandartNoggingsManager.SetTreeNode(AddTreeNode(treeInfo.Nogging, "Nogging", StandartNoggingsManager.ViewModels), null);
            // The vertical nogging node lists the vertical view-models first, then the vertical
            // free ones, and is owned by VerticalNoggingsManager.
            var verticalNoggings = new List<IRuleParameterExtendedProvider>(VerticalNoggingsManager.ViewModels);
            verticalNoggings.AddRange(VerticalFreeNoggingsManager.ViewModels);
            VerticalNoggingsManager.SetTreeNode(AddTreeNode(treeInfo.VerticalNogging, "VerticalNogging", verticalNoggings), null);
            AddTreeNode(treeInfo.CutOpenings, "CutOpenings", CutOpeningNoggingsManager.ViewModels);

            // Standard, corner and group bracing each get their own view-model over the matching
            // defaults object, and all three share one Brace node.
            _bracingInfoVM = new BracingInfoVM(_defaultsFrameInfo.DefaultBracingInfo, _typesFilter, ct, extendEndsEnabled);
            _bracingInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            _bracingCornerInfoVM = new BracingInfoVM(_defaultsFrameInfo.DefaultCornerBracingInfo, _typesFilter, ct, extendEndsEnabled);
            _bracingCornerInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            _bracingGroupInfoVM = new BraceGroupSettingsVM(_defaultsFrameInfo.DefaultBracingGroupSettings, FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, extendEndsEnabled);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            AddTreeNode(treeInfo.Brace, "Brace", new IRuleParameterExtendedProvider[] { _bracingInfoVM, _bracingCornerInfoVM, _bracingGroupInfoVM });

            // Has to stay after the bracing view-models are built, since ReTriggerBeamTypes reads
            // _bracingInfoVM, _bracingCornerInfoVM and _bracingGroupInfoVM.
            ReTriggerBeamTypes(_defaultsFrameInfo);
            ReInitByConfigurationType(ct);
        }

        /// <summary>Adds a tree node of the node information's caption and icon, collapsed until the configuration type shows it.</summary>
        private NameIRuleParameterProviderExtended AddTreeNode(TreeNodeInfoVM nodeInfo, string tag, IEnumerable<IRuleParameterExtendedProvider> tabs)
        {
            // The given tabs are wrapped in a new ObservableCollectionEx, and the node is returned
            // so callers can hand it to a nogging manager's SetTreeNode.
            var node = new NameIRuleParameterProviderExtended(nodeInfo.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(tabs), tag, Visibility.Collapsed)
            {
                ImageResourceName = nodeInfo.ResourceImage
            };
            treeTabs.Add(node);
            return node;
        }

        /// <summary>A nogging view-model for each row of noggings of the configuration.</summary>
        private NoggingInfoVmsManager CreateNoggingsManager(NoggingsConfiguration configuration, TypeOfNogging typeOfNogging, bool extendEndsEnabled,
            Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            // Rows are numbered from 1 in order, so three rows give view-models with indexes 1, 2
            // and 3.
            var manager = new NoggingInfoVmsManager();
            int ind = 1;
            // A null configuration, or one whose Noggings is null, yields an empty manager;
            // CreateRuleParameters still runs on it.
            foreach (NoggingSettings settings in configuration?.Noggings ?? new List<NoggingSettings>())
            {
                manager.Add(NoggingVmFactory.CreateStandard(settings, ct, typeOfNogging, ind++, _typesFilter, extendEndsEnabled, doc, _eventAggregator));
            }
            manager.CreateRuleParameters(doc, "", beamCache, ct, mt);
            return manager;
        }

        /// <summary>
        /// Builds the tree for modifying an existing TotalFrame: the defaults come from the frame,
        /// nogging and bracing tabs read the frame's own managers, and the FConnection node shows
        /// the frame's two end segments. This constructor adds only the wall framing, ridge,
        /// nogging, vertical nogging, cut-openings, brace, FConnection and Details nodes.
        /// </summary>
        public DefaultFrameInfoWPF(TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, MainWindow mainWindow, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter )
        {
            bool extendEndsEnabled = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;

            _formWindow = mainWindow;

            _mode = mode;

            _frame = frame;
            // The defaults object comes from the frame, and every later step of this constructor
            // edits that object rather than a stored configuration.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();

            _doc = doc;

            // Runs before the stud view-model builds its rule parameters, so whatever it copies is
            // already in place when they are built.
            _frame.CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(_defaultsFrameInfo);

            StructuralMaterialType mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            // This type comes from the frame's defaults and drives all the view-models, but the
            // final re-initialisation uses frame.GetConfigurationType() instead.
            ConfigurationType ct = _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType;

            try
            {
                // Any exception from this assignment is swallowed, and the rule parameters below
                // are built either way.
                _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1 = _frame.CommonWallFrameInfo.DGR1;
            }
            catch { }
            _defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "    ", beamCache, _typesFilter, ct, _eventAggregator, true);
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(frame.CommonWallFrameInfo.ToolsSettings, doc, "", "    ");
            _defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "    ");

            _defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = VerticalStudPropertyChanged;

            try
            {
                RuleParameterExtended rule = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");
                // With "as", a value of another type gives null, and the next line then throws
                // into the empty catch, skipping the sync just as in the configuration
                // constructor.
                VerticalSpacingVM vm = rule.ValueObject as VerticalSpacingVM;
                // The free-both-ends spacing option is shown only when the frame itself uses
                // SpacingType.FreeBoth.
                vm.FreeBothEndsVisible = frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth;

                rule.ValueString = vm.StudSpacingType.ToString();
                VerticalStudPropertyChanged(rule, null);
            }
            catch { }

            // In this constructor the collection is created only after the stud setup, which is
            // still before the first Add into it.
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            foreach (RuleParameterExtended param in _defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(param);
            }

            instanceToolSettingsVM = new InstanceToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, ct);
            instanceToolSettingsVM.CreateRuleParameters(doc, mt, false);

            typeToolSettingsVM = new TypeToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, doc, ShowHideTypesFilterTab);
            typeToolSettingsVM.CreateRuleParameters(doc, mt, true);

            _filterTypesVm = new FilterTypesVm(_typesFilter, null);
            _filterTypesVm.IsVisible = frame.CommonWallFrameInfo.ToolsSettings.ActivateTypesFilter;

            _filterTypesVm.CreateCustomJoinRuleParameters( doc, beamCache, true );

            _plateVmsManager = new PlateVmsManager( doc, _defaultsFrameInfo, _eventAggregator );
            _plateVmsManager.Create( beamCache, ct, mt, _typesFilter );

            ObservableCollectionEx<IRuleParameterExtendedProvider> coll = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            coll.Add(_defaultsFrameInfo.DefaultWallCommonInfo);
            coll.Add(_defaultsFrameInfo.DefaultVerticalStudsInfo);
            coll.AddRange( _plateVmsManager.GetTabs() );
            coll.Add(_filterTypesVm);
            coll.Add(instanceToolSettingsVM);

            // Built directly instead of through AddTreeNode, with the same collapsed state and
            // icon handling.
            var nameProv = new NameIRuleParameterProviderExtended(treeInfo.WallFraming.DisplayName, coll, "WallFraming", visibility: Visibility.Collapsed);
            nameProv.ImageResourceName = treeInfo.WallFraming.ResourceImage;
            treeTabs.Add(nameProv);

            // Initialises the frame's nogging managers before the view-model builders below read
            // _frame.NoggingManagers and _frame.VerticalNoggingManagers.
            NoggingsManagerUtils.InitAllNoggingsManagers(null, _frame, _defaultsFrameInfo, doc, false);

            // These calls run before the bracing view-models read _frame.BracingManager and
            // _frame.BracingGroupManager further down.
            _frame.InitAdditionalManagerIfEmpty();
            _frame.InitBracingManagerIfEmpty(_defaultsFrameInfo);
            _frame.InitBracingGroupManagerIfEmpty(_defaultsFrameInfo);

            _ridgeVmsManager = new RidgeVmsManager( _doc, _defaultsFrameInfo.RidgeSettings, _eventAggregator );
            _ridgeVmsManager.Create(beamCache, ct, mt);

            var ridgeVm = new NameIRuleParameterProviderExtended(treeInfo.Ridge.DisplayName, _ridgeVmsManager.GetTabs(), "Ridge", visibility: Visibility.Collapsed);
            ridgeVm.ImageResourceName = treeInfo.Ridge.ResourceImage;
            treeTabs.Add(ridgeVm);

            // Each builder runs once now, and the same call, with these arguments captured, is
            // stored as the refresh delegate.
            CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshStandardNoggingManagers = () => { CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };

            CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshVerticalNoggingManagers = () => { CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };

            CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshVerticalNoggingManagers = () => { CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };

            // Vertical free noggings always get exactly one view-model, with index 1, from the
            // frame's single VerticalFreeNoggingManager.
            VerticalFreeNoggingsManager = new NoggingInfoVmsManager();
            VerticalFreeNoggingsManager.Add(NoggingVmFactory.CreateStandard(_frame.VerticalFreeNoggingManager.Settings, ct, TypeOfNogging.VerticalFreeNogging, 1, _typesFilter, extendEndsEnabled, doc, _eventAggregator));

            VerticalFreeNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);

            var covm = new NameIRuleParameterProviderExtended(treeInfo.Nogging.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(StandartNoggingsManager.ViewModels), 
                "Nogging", visibility: Visibility.Collapsed);

            // Unlike the configuration constructor, the frame itself is passed with the node.
            StandartNoggingsManager.SetTreeNode(covm, _frame);
            covm.ImageResourceName = treeInfo.Nogging.ResourceImage;
            treeTabs.Add(covm);

            // Vertical nogging view-models come first, followed by the vertical free one.
            var vnc = new ObservableCollectionEx<IRuleParameterExtendedProvider>(VerticalNoggingsManager.ViewModels);
            vnc.AddRange(VerticalFreeNoggingsManager.ViewModels);

            var vnvm = new NameIRuleParameterProviderExtended(treeInfo.VerticalNogging.DisplayName, vnc, "VerticalNogging", visibility: Visibility.Collapsed);
            vnvm.ImageResourceName = treeInfo.VerticalNogging.ResourceImage;
            VerticalNoggingsManager.SetTreeNode(vnvm, _frame);
            treeTabs.Add(vnvm);

            CutOpeningNoggingsManager = new NoggingInfoVmsManager();

            // Indexes start at 1 per cut-opening manager in list order, and extend-ends is always
            // false for cut-opening noggings.
            int ind = 1;
            foreach (NoggingsManager manager in _frame.CutOpeningNoggingManagers.Managers)
            {
                CutOpeningNoggingsManager.Add(NoggingVmFactory.CreateStandard(manager.Settings, ct, TypeOfNogging.CutOpeningsNogging, ind++, _typesFilter, false, doc, _eventAggregator));
            }

            CutOpeningNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);

            var cutOpeningsNode = new NameIRuleParameterProviderExtended(treeInfo.CutOpenings.DisplayName,
              new ObservableCollectionEx<IRuleParameterExtendedProvider>(CutOpeningNoggingsManager.ViewModels), "CutOpenings", visibility: Visibility.Collapsed);
            cutOpeningsNode.ImageResourceName = treeInfo.CutOpenings.ResourceImage;
            treeTabs.Add(cutOpeningsNode);

            // The bracing view-models edit the settings held by the frame's bracing managers, not
            // the defaults object.
            _bracingInfoVM = new BracingInfoVM(_frame.BracingManager.BracingSettings, _typesFilter, ct, extendEndsEnabled);
            _bracingInfoVM.CreateRuleParameters(doc, "", beamCache, ct);

            _bracingCornerInfoVM = new BracingInfoVM(_frame.BracingManager.CornerBracingSettings, _typesFilter, ct, extendEndsEnabled);
            _bracingCornerInfoVM.CreateRuleParameters(doc, "", beamCache, ct);

            // The same ModifyTypeConfiguration reason is passed as in the configuration
            // constructor.
            _bracingGroupInfoVM = new BraceGroupSettingsVM( _frame.BracingGroupManager.Settings, FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, extendEndsEnabled);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, ct);

            var bt = new NameIRuleParameterProviderExtended(treeInfo.Brace.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>() {
              _bracingInfoVM, _bracingCornerInfoVM, _bracingGroupInfoVM }, "Brace", visibility: Visibility.Collapsed);

            bt.ImageResourceName = treeInfo.Brace.ResourceImage;
            treeTabs.Add(bt);

            // In this mode the FConnection node shows the tabs of the frame's left and right end
            // segments rather than the free-join types.
            _bothFrameEndsModifyVm = new BothEndModifyVmManager( frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment(), frame, doc, beamCache, _eventAggregator );

            var fc = new NameIRuleParameterProviderExtended(treeInfo.FConnection.DisplayName, _bothFrameEndsModifyVm.GetTabs(), "FConnection", visibility: Visibility.Collapsed);
            fc.ImageResourceName = treeInfo.FConnection.ResourceImage;
            treeTabs.Add(fc);

            // The Details node holds one VerticalHolesElementVM carrying a single rule parameter
            // whose tooltip is the literal "DetailsTempImage".
            VerticalHolesElementVM vhvm = new VerticalHolesElementVM { RuleParameters = new ObservableCollectionEx<RuleParameterExtended>() { new RuleParameterExtended { ToolTipDescription = "DetailsTempImage"} }, DisplayName = "Details" };
            var detailsNode = new NameIRuleParameterProviderExtended("Details", new ObservableCollectionEx<IRuleParameterExtendedProvider>(new List<VerticalHolesElementVM>() { vhvm }), "Details", visibility: Visibility.Collapsed);
            detailsNode.ImageResourceName = treeInfo.DetailsOnHorElements.ResourceImage;
            // Unlike every other node, this node's visibility is set here from
            // GLOBAL_SETTINGS.OPEN_ALL_TREE.
            detailsNode.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

            treeTabs.Add(detailsNode);

            // Final order: refresh data, re-trigger the beam types, re-initialise by the frame's
            // configuration type, then re-trigger the end segments' beam types.
            RefreshData();

            ReTriggerBeamTypes(_defaultsFrameInfo);

            ReInitByConfigurationType(frame.GetConfigurationType());

            _bothFrameEndsModifyVm.RetriggerBeamTypes();
        }

        /// <summary>
        /// Replaces VerticalNoggingsManager with a new instance built from the frame's vertical
        /// managers. It does not touch treeTabs, so the node built in the constructor keeps the
        /// tabs it was given.
        /// </summary>
        private void CreateInitVerticalNoggingManagersModifyFrameCommand(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, StructuralMaterialType mt)
        {
            VerticalNoggingsManager = new NoggingInfoVmsManager();

            int ind = 1;
            // One view-model per frame manager, indexed from 1 in list order, e.g. two managers
            // give indexes 1 and 2.
            foreach (NoggingsManager manager in _frame.VerticalNoggingManagers.Managers)
            {
                VerticalNoggingsManager.Add(NoggingVmFactory.CreateStandard(manager.Settings, ct, TypeOfNogging.VerticalNogging, ind++, _typesFilter, extendEndsEnabled, doc, _eventAggregator));
            }

            VerticalNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }

        /// <summary>
        /// Replaces StandartNoggingsManager with LongNogging view-models built from the frame's
        /// nogging managers, indexed from 1. It is the body of RefreshStandardNoggingManagers in
        /// frame mode.
        /// </summary>
        private void CreateInitStandardNoggingManagersModifyFrameCommand(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, StructuralMaterialType mt)
        {
            StandartNoggingsManager = new NoggingInfoVmsManager();

            int ind = 1;
            foreach (NoggingsManager manager in _frame.NoggingManagers.Managers)
            {
                StandartNoggingsManager.Add(NoggingVmFactory.CreateStandard(manager.Settings, ct, TypeOfNogging.LongNogging, ind++, _typesFilter, extendEndsEnabled, doc, _eventAggregator));
            }

            StandartNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }

        /// <summary>
        /// Looks up each view-model's beam-type rule, named by its GroupName followed by
        /// "ruleBeamType" (a group name "X" gives "XruleBeamType"), and passes it to
        /// RetriggerRuleParameter. Each lookup has its own try, so one failure does not stop the
        /// rest.
        /// </summary>
        void ReTriggerBeamTypes(DefaultFrameInfo defaultsFrameInfo)
        {
            try
            {
                // FirstOrDefault passes null to RetriggerRuleParameter when no rule has that name.
                // The exception this step guards against comes from a missing offsets object or
                // group.
                RetriggerRuleParameter(defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters.FirstOrDefault( x => x.Name == defaultsFrameInfo.DefaultWallOffsetsInfo.GroupName + "ruleBeamType" ));
            }
            catch { }

            try
            {
                // The common list also holds the appended offsets parameters, but only a name
                // carrying the common group's prefix matches here.
                RetriggerRuleParameter(defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x => x.Name == defaultsFrameInfo.DefaultWallCommonInfo.GroupName + "ruleBeamType"));
            }
            catch { }

            try
            {
                // The three bracing lookups read the fields set by the constructors, which is why
                // both constructors call this method last.
                RetriggerRuleParameter(_bracingInfoVM.RuleParameters.FirstOrDefault(x => x.Name == _bracingInfoVM.GroupName  + "ruleBeamType"));
            }
            catch { }

            try
            {
                RetriggerRuleParameter(_bracingCornerInfoVM.RuleParameters.FirstOrDefault(x => x.Name == _bracingCornerInfoVM.GroupName + "ruleBeamType"));
            }
            catch { }

            try
            {
                RetriggerRuleParameter(_bracingGroupInfoVM.RuleParameters.FirstOrDefault(x => x.Name == _bracingGroupInfoVM.GroupName + "ruleBeamType"));
            }
            catch { }

            try
            {
                // The group view-model has a second beam-type rule, found by the fixed name
                // "HorizontalTypeVmruleBeamType" instead of by its group prefix.
                RetriggerRuleParameter(_bracingGroupInfoVM.RuleParameters.FirstOrDefault(x => x.Name == "HorizontalTypeVmruleBeamType"));
            }
            catch { }

        }
    }
}
