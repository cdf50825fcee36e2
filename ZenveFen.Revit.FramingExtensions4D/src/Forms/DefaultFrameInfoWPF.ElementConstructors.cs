/*
 * Builds the settings dialog for one kind of framing item at a time: an existing opening, a T
 * join, a joined opening or opening configuration, horizontal or vertical additional elements, a
 * stud split, an additional vertical block, a brace group or bracing. Each constructor first runs
 * the shared constructor with the host type and a types filter, then stores the window, document
 * and mode it needs. It then creates the view-model, calls its CreateRuleParameters, wraps it in a
 * NameIRuleParameterProviderExtended tree node and adds that node to treeTabs. Most constructors
 * then re-trigger the beam-type rule and re-initialise by configuration type; those steps read the
 * rule parameters, so they must come after CreateRuleParameters. The stud split and additional
 * vertical block constructors skip both steps and hand their view-model back through an out
 * parameter.
 */
using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB.Structure;

using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Forms {
    public partial class DefaultFrameInfoWPF {
        /// <summary>
        /// Builds the dialog for an existing frame opening. The settings being edited are a new
        /// DefaultOpeningFrameInfo filled from the opening's settings rather than
        /// fOpening.OpeningSettings itself. A single tree node is shown, whose name, tag and image
        /// depend on whether the Revit element is a door, a window or neither.
        /// </summary>
        public DefaultFrameInfoWPF(FrameOpening fOpening,
            TotalFrame frame,
            Document doc,
            int mode,
            BeamTypesCahce beamCache,
            MainWindow mainWindow,
            FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _fOpening = fOpening;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            _fOpeningSettings = new DefaultOpeningFrameInfo();
            // The derived object must be filled before CreateRuleParameters below, because rule
            // parameters are built from its values.
            ReflectionUtils.CopyBaseClassValuesToDerivedClass<DefaultOpeningFrameInfoBase, DefaultOpeningFrameInfo>(fOpening.OpeningSettings, _fOpeningSettings);

            var configType = frame.GetConfigurationType();

            // The configuration type comes from the frame and the material from the global current
            // structural material, so both reflect the state at the moment the dialog opens.
            _fOpeningSettings.CreateRuleParameters(fOpening, doc, "", "    ",
                configType,GLOBAL_STATE.GetCurrentStructuralMaterialType());

            // The cripple block settings are replaced by the opening's top and bottom cripple
            // managers after the copy and rule creation. This runs before the view-model manager
            // reads _fOpeningSettings, so the managers' current settings are what the tabs show.
            _fOpeningSettings.TopCrippleBlock.Settings = _fOpening.TopCrippleStudsManager.GetTopCrippleSettings();
            _fOpeningSettings.BottomCrippleBlock.Settings = _fOpening.BottomCrippleStudsManager.GetBottomCrippleSettings();

            // The manager shares the filter and event aggregator set up by the shared constructor,
            // so its tabs react to the same type filtering and events as the rest of the dialog.
            _openingVmsManager = new OpeningVmsManager(_typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, _eventAggregator);

            // The material passed here is the settings' MaterialClassHeader cast to
            // StructuralMaterialType, not the global material used above. The last flag is true
            // here, while the opening-configuration constructor passes false.
            _openingVmsManager.CreateRuleParameters(_fOpeningSettings, doc, beamCache, configType, (StructuralMaterialType)_fOpeningSettings.MaterialClassHeader, false, true);

            // Starts as the generic opening-framing node. A window replaces it, and a door renames
            // it after the try block.
            var tabOpeningFraming = new NameIRuleParameterProviderExtended(treeInfo.OpeningFraming.DisplayName, _openingVmsManager.GetTabs(), "OpeningFraming");

            var imageResurceName = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Opening_Framing.png";
            var isDoor = false;
            // Looks up the Revit element for the opening. If the lookup throws, or the element or
            // its category is null, the exception is swallowed and the node stays the generic
            // opening framing with the opening image.
            try {
                var oElement = fOpening.OpeningInfo.GetOpening(doc);
                // The category is matched by comparing its integer id with the built-in category
                // enum value, so only the built-in door and window categories are recognised.
                if (oElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors) {
                    imageResurceName = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Door_Framing.png";
                    isDoor = true;
                } else if (oElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows) {
                    imageResurceName = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Window_Framing.png";
                    // For a window the node is rebuilt with the window name and tag. It keeps the
                    // tabs from the same manager, and its image is set from imageResurceName after
                    // the try block.
                    tabOpeningFraming = new NameIRuleParameterProviderExtended(treeInfo.WindowFraming.DisplayName, _openingVmsManager.GetTabs(), "WindowFraming");
                }
            } catch {
                // ignored
            }

            // For a door the existing node is kept and its tag, name and image are overwritten
            // with the door entries from treeInfo. Non-doors get the path chosen above.
            if (isDoor) {
                tabOpeningFraming.TAG = "DoorFraming";
                tabOpeningFraming.Name = treeInfo.DoorFraming.DisplayName;
                tabOpeningFraming.ImageResourceName = treeInfo.DoorFraming.ResourceImage;
            } else {
                tabOpeningFraming.ImageResourceName = imageResurceName;
            }

            treeTabs.Add(tabOpeningFraming);

            // Runs after the node holds the manager's tabs, so the beam-type rules are
            // re-evaluated on the view-models now shown.
            _openingVmsManager.ReTriggerBeamTypesOpening();

            ReInitByConfigurationType(configType);

            // The warning is shown every time this constructor finishes, after the tree is fully
            // built.
            _formWindow.ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning();
        }

        /// <summary>
        /// Builds the dialog for a single T join, with one node captioned by the literal "T
        /// Connection" that holds only the T-join view-model.
        /// </summary>
        public DefaultFrameInfoWPF(TJoinInfo joinInfo,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _joinInfo = joinInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // The view-model is stored in the tJoinInfo field because ReTriggerBeamTypesTJoin
            // reads its rule parameters and group name from that field.
            tJoinInfo = new TJoinInfoVM(_typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, _eventAggregator);

            tJoinInfo.CreateRuleParameters(joinInfo, doc, frame, beamCache, frame.GetConfigurationType());
            var tabT = new NameIRuleParameterProviderExtended("T Connection", new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                {
                    tJoinInfo,
                })
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/T_Connections.png"
            };

            treeTabs.Add(tabT);

            // Must follow CreateRuleParameters. Otherwise no rule named GroupName + "ruleBeamType"
            // exists yet and the lookup finds nothing.
            ReTriggerBeamTypesTJoin();

            ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Builds the dialog for a joined opening configuration: one tree node, named by the join
        /// type, whose tabs are the common trimmer, the trimmers of the joined sides, the top
        /// cripples, the bottom cripples and the bottom trimmer block. The defaults given stand for
        /// the frame, which a configuration has none of.
        /// </summary>
        public DefaultFrameInfoWPF(OpeningOpeningJoinType joinType,
            DefaultFrameInfo defaultFrameInfo,
            bool extendEndsEnabled,
            JoinedOpeningConfig joinedOpeningConfig,
            Document doc,
            BeamTypesCahce beamCache,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            StructuralMaterialType mt,
            TypesFilter typesFilter)
            : this(ft, typesFilter) {
            // Only the window, defaults, configuration and document are stored; _frame and _mode
            // are left unset because a configuration has no frame.
            _formWindow = mainWindow;
            _defaultsFrameInfo = defaultFrameInfo;
            _joinedOpeningConfig = joinedOpeningConfig;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            _joinedTrimmerVM = new JoinedTrimmerVM(_typesFilter, _eventAggregator, doc);
            _joinedTrimmerVM.CreateRuleParameters(joinedOpeningConfig, doc, beamCache, ct);

            _joinedOpeningVmsManager = new JoindeOpeningVmsManager(_eventAggregator);
            // The trimmer view-models for the joined sides are created here. Their tabs are read
            // back through GeTrimmerVms when the node is assembled.
            _joinedOpeningVmsManager.CreateJoinedTrimmerRuleParameters(joinedOpeningConfig.Trimmer, ct, mt, beamCache, doc, _typesFilter, extendEndsEnabled, joinType);
            _joinedOpeningVmsManager.TopCripple = new CustomTopCrippleVm(joinedOpeningConfig.CrippleSettings, _typesFilter, doc, _eventAggregator);
            _joinedOpeningVmsManager.TopCripple.CreateRuleParameters(beamCache, ct, mt);

            _joinedBottomTrimmerVm = new JoinedBottomTrimmerVM(_typesFilter);
            _joinedBottomTrimmerVm.CreateRuleParameters(joinedOpeningConfig, doc, beamCache, ct);

            // The final flag is true only for a window-to-window join; every other join type
            // passes false.
            _joinedBottomTrimmerCustomVm = new JoinedBottomTrimmerCustomVm(joinedOpeningConfig.BottomTrimmer, extendEndsEnabled, false, _typesFilter, doc,
                _eventAggregator, joinType == OpeningOpeningJoinType.WindowToWindow);
            _joinedBottomTrimmerCustomVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);

            // The tab order is: the common trimmer view-model, then each joined-side trimmer in
            // the order the manager returns them, then the top cripple, the bottom trimmer and the
            // custom bottom trimmer.
            var tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider> { _joinedTrimmerVM };
            _joinedOpeningVmsManager.GeTrimmerVms().ForEach(tabs.Add);
            tabs.Add(_joinedOpeningVmsManager.TopCripple);
            tabs.Add(_joinedBottomTrimmerVm);
            tabs.Add(_joinedBottomTrimmerCustomVm);

            // Only DoorToWindow takes the door image; every other join type uses the window image.
            var treeNode = joinType == OpeningOpeningJoinType.DoorToWindow ? treeInfo.DoorFraming : treeInfo.WindowFraming;
            treeTabs.Add(new NameIRuleParameterProviderExtended(OpeningOpeningJoinTypeUtils.GetCaption(joinType), tabs, "JoinedOpening") {
                ImageResourceName = treeNode.ResourceImage
            });

            // The configuration variant of re-initialisation is used with the caller's
            // configuration type. No beam-type rule is re-triggered here, unlike the
            // opening-configuration constructor.
            ReInitByConfigurationTypeOp(ct);
        }

        /// <summary>
        /// Builds the dialog for an opening configuration: one tree node, the window, door or
        /// opening framing of the configuration's opening type, with the opening view-models as its
        /// tabs. The defaults given stand for the frame, which a configuration has none of.
        /// </summary>
        public DefaultFrameInfoWPF(WallOpeningType openingType,
            TypesFilter typesFilter,
            bool extendEndsEnabled,
            DefaultFrameInfo defaultFrameInfo,
            FrameInfoOpeningConfig openingConfig,
            Document doc,
            BeamTypesCahce beamCache,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            StructuralMaterialType mt)
            : this(ft, typesFilter) {
            _formWindow = mainWindow;
            _defaultsFrameInfo = defaultFrameInfo;
            _openingConfig = openingConfig;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Here extendEndsEnabled fills the manager's second argument, which the frame-opening
            // constructor fills from the wood-formula tool setting.
            _openingVmsManager = new OpeningVmsManager(_typesFilter, extendEndsEnabled, _eventAggregator);
            _openingVmsManager.CreateRuleParameters(openingConfig, doc, beamCache, ct, mt, false, false);

            // Door maps to door framing and Window to window framing; any other opening type falls
            // through to the generic opening framing node. The tag follows the same three-way
            // choice.
            var treeNode = openingType == WallOpeningType.Door ? treeInfo.DoorFraming
                : openingType == WallOpeningType.Window ? treeInfo.WindowFraming : treeInfo.OpeningFraming;
            var tag = openingType == WallOpeningType.Door ? "DoorFraming"
                : openingType == WallOpeningType.Window ? "WindowFraming" : "OpeningFraming";
            treeTabs.Add(new NameIRuleParameterProviderExtended(treeNode.DisplayName, _openingVmsManager.GetTabs(), tag) {
                ImageResourceName = treeNode.ResourceImage
            });

            // Runs after the tab is added, so the beam-type rules are re-evaluated on the tabs now
            // shown.
            _openingVmsManager.ReTriggerBeamTypesOpening();

            ReInitByConfigurationTypeOp(ct);
        }

        /// <summary>
        /// Builds the dialog for a horizontal additional element from a new create-data object,
        /// with one node for horizontal additional elements.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalElementCreateData additionalElementInfo,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft,
            FormShowReason formShowReason) : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _additionlElementInfo = additionalElementInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The factory receives the show reason and the event aggregator. The view-model it
            // returns is stored in a field, so later dialog code can reach it.
            _horAdditionalElementInfoVM = HorizontalAdditonalNoggingVmFactory.CreateStandard(_additionlElementInfo, frame, _typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, doc, formShowReason, _eventAggregator);
            // Rule parameters take the configuration type stored in the frame defaults' common
            // framing settings. The re-initialisation at the end uses frame.GetConfigurationType()
            // instead.
            _horAdditionalElementInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            _horAdditionalElementInfoVM.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements");

            var headerCaption = treeInfo.HorAdditionalElements.DisplayName;
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _horAdditionalElementInfoVM
            }, "HorAdditionalElements")
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };

            treeTabs.Add(tabHor);

            // Re-triggers the first rule whose name contains "ruleBeamType" among this
            // view-model's rules.
            ReTriggerBeamType(_horAdditionalElementInfoVM.RuleParameters);

            ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Builds the dialog for stud split settings and hands the created view-model to the caller
        /// through splitStudSettingsVm. No frame, defaults or beam cache are stored, and no
        /// re-trigger or re-initialisation follows.
        /// </summary>
        public DefaultFrameInfoWPF(StudSplitSettings additionalElementInfo,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            FrameHostType ft,
            FormShowReason formShowReason,
            string tabCaption,
            out SplitStudSettingsVm splitStudSettingsVm) : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Lets the view-model enable or disable the main window's OK button directly, for
            // example to block confirmation while its input is invalid.
            Action<bool> buttonEnableAction = enable => { mainWindow.buttonOk.IsEnabled = enable; };

            splitStudSettingsVm = new SplitStudSettingsVm(additionalElementInfo, tabCaption, buttonEnableAction);
            splitStudSettingsVm.CreateRuleParameters(doc, formShowReason);
            splitStudSettingsVm.DisplayName = tabCaption;

            var headerCaption = splitStudSettingsVm.DisplayName;
            // The node's caption is the same tabCaption the view-model's display name was just set
            // to. Its tag is "XX", the same tag the additional vertical block node uses.
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                splitStudSettingsVm
            }, "XX")
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };

            treeTabs.Add(tabHor);
        }

        /// <summary>
        /// Builds the dialog for additional vertical block settings and returns the created
        /// view-model through settingsVm. No re-trigger or re-initialisation follows.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalBlockSettings settings,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft,
            StructuralMaterialType mt,
            string tabCaption,
            out AdditionalVerticalBlockVm settingsVm) : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            Action<bool> buttonEnableAction = enable => { mainWindow.buttonOk.IsEnabled = enable; };

            // AdditionalStudSelectExternalElementChanged is passed as the callback, so the
            // view-model can relabel the OK button when external-element selection is switched on
            // or off.
            settingsVm = new AdditionalVerticalBlockVm(settings, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, AdditionalVerticalBlockVm.GetStudType(), true, frame.CommonWallFrameInfo.Filter, doc, AdditionalStudSelectExternalElementChanged, false, _eventAggregator);
            // Custom join rule parameters use the frame's configuration type and the material type
            // given by the caller.
            settingsVm.CreateCustomJoinRuleParameters(beamCache, frame.GetConfigurationType(), mt, true);
            settingsVm.DisplayName = tabCaption;

            var headerCaption = settingsVm.DisplayName;
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                {
                    settingsVm
                }, "XX")
                {
                    ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
                };

            treeTabs.Add(tabHor);
        }

        /// <summary>
        /// Builds the dialog for one brace group, showing its settings view-model under the brace
        /// node.
        /// </summary>
        public DefaultFrameInfoWPF(BraceGroup braceGroup,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft,
            FormShowReason formShowReason)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // The view-model is built from the group's settings with the
            // ModifyInstanceConfiguration show reason and the frame's configuration type.
            _bracingGroupInfoVM = new BraceGroupSettingsVM(braceGroup.Settings, FormShowReason.ModifyInstanceConfiguration, _typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            var headerCaption = treeInfo.Brace.DisplayName;
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _bracingGroupInfoVM
            }, "Brace")
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };

            treeTabs.Add(tabHor);

            // Re-triggers the first beam-type rule of the brace group view-model after its node is
            // added.
            ReTriggerBeamType(_bracingGroupInfoVM.RuleParameters);

            ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Builds the dialog for bracing info, using the same brace caption, image and tag as the
        /// brace group constructor.
        /// </summary>
        public DefaultFrameInfoWPF(BracingInfo bracingInfo,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // Both the view-model and its rule parameters take frame.GetConfigurationType(), the
            // same value used for re-initialisation at the end.
            _bracingInfoVM = new BracingInfoVM(bracingInfo, _typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            _bracingInfoVM.CreateRuleParameters(doc, "", beamCache, frame.GetConfigurationType());

            var headerCaption = treeInfo.Brace.DisplayName;
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _bracingInfoVM
            }, "Brace")
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };

            treeTabs.Add(tabHor);

            ReTriggerBeamType(_bracingInfoVM.RuleParameters);

            ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Builds the dialog for a vertical additional element. isModify chooses between editing an
        /// existing element and creating a new one.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalInfo additionalInfo,
            TotalFrame frame,
            Document doc,
            int mode,
            MainWindow mainWindow,
            BeamTypesCahce beamCache,
            FrameHostType ft,
            bool isModify, AdditionalElementType additionalElementType,
            bool showSelectStartOffsetElementButton = false) : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _additionlVertElementInfo = additionalInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // When modifying, the view-model gets no callback, so the OK button keeps its caption.
            // When creating, it can switch the button to the select-external-element caption.
            if (isModify) {
                _verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, frame.GetConfigurationType(), _typesFilter);
            } else {
                _verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, frame.GetConfigurationType(), _typesFilter, AdditionalStudSelectExternalElementChanged);
            }
            // The select-start-offset-element button is requested only when the caller asks for it
            // and the element type is SupportStudVertical; for any other type false is passed.
            _verAdditionalElementInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType(), additionalElementType, _eventAggregator, isModify, showSelectStartOffsetElementButton && (additionalElementType == AdditionalElementType.SupportStudVertical  ));

            var headerCaption = treeInfo.HorAdditionalElements.DisplayName;
            var tabHor = new NameIRuleParameterProviderExtended(headerCaption, new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _verAdditionalElementInfoVM
            }, "VerAdditionalElements")
            {
                ImageResourceName = treeInfo.VerAdditionalElements.ResourceImage
            };

            treeTabs.Add(tabHor);

            ReTriggerBeamType(_verAdditionalElementInfoVM.RuleParameters);

            ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Callback that relabels the main window's OK button: the localized
        /// "buttonSelectExternalElement" text when true, the localized "buttonOK" text when false.
        /// </summary>
        private void AdditionalStudSelectExternalElementChanged(bool selectExternalElement) {
            if (selectExternalElement) {
                _formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonSelectExternalElement");
            } else {
                _formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonOK");
            }
        }

        /// <summary>
        /// Looks up the T-join rule by exact name, the view-model's GroupName followed by
        /// "ruleBeamType". If no rule matches, FirstOrDefault yields null and that null is passed
        /// on; any exception is swallowed.
        /// </summary>
        private void ReTriggerBeamTypesTJoin() {
            try {
                try {
                    RetriggerRuleParameter(tJoinInfo.RuleParameters.FirstOrDefault(x => x.Name == tJoinInfo.GroupName + "ruleBeamType"));
                }
                catch {
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Picks the first rule whose name contains "ruleBeamType" among the shown view-model's
        /// rules; when there is none, or any other error occurs, the call does nothing.
        /// </summary>
        private void ReTriggerBeamType(ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            try {
                try {
                    // Contains matches names with any prefix, so a name formed like the T-join's
                    // GroupName + "ruleBeamType" also matches. When several rules match,
                    // collection order decides which one is re-triggered.
                    RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name.Contains("ruleBeamType")));
                } catch {
                    // ignored
                }
            } catch {
                // ignored
            }
        }
    }
}
