/*
 * Builds the tree of nodes and tabs for a marking-configuration window over one shared
 * MarkingConfigVM. The constructor stores the VM, subscribes SettingsChangeed to its
 * PropertyChanged, and then calls InitTabs. InitTabs adds up to seven nodes in a fixed order:
 * frame, plates, studs, CLT panels, element filtering, wooden details and wooden-details
 * filtering. Each node's tabs carry Data that points at rule objects or view models stored back on
 * that same VM, so editing a tab changes the live settings. Naming-rule tabs get item-selection
 * view models built from per-category parameter lists, with a default parameter preselected when
 * none is chosen. After the tree is built, and on every later property change, SettingsChangeed
 * calls RefreshTabImages by reflection on each tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Common.Model;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Reflection;
using Mui = Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigTreeWindowVM : TreeWindowVM
    {
        #region RDOC
        WPF_DOC_HACk _rdoc;

        public WPF_DOC_HACk RDOC
        {
            get { return _rdoc; }
            set { _rdoc = value; }
        }
        #endregion


        #region Models

        /// <summary>
        /// Getter and setter both use _sas. The constructor's PropertyChanged subscription is
        /// attached to the instance passed in, so assigning a new object here does not move that
        /// subscription. SettingsChangeed passes whatever SAS currently holds.
        /// </summary>
        public MarkingConfigVM SAS
        {
            get { return _sas; }
            set { _sas = value; }
        }
        /// <summary>
        /// The constructor overwrites this initializer with its own argument, so the default
        /// instance only lasts until construction finishes.
        /// </summary>
        MarkingConfigVM _sas = new MarkingConfigVM();
        #endregion

        #region Constructor
        /// <summary>
        /// filteringVmsByCategories and availableNnamingPartsByCategories may be null. In that case
        /// the filtering nodes and most naming-rule tabs are skipped. sas must not be null, because
        /// its event is subscribed on the next lines.
        /// </summary>
        public MarkingConfigTreeWindowVM(MarkingConfigVM sas, MarkingConfigUISettings markingUiSettings, Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> filteringVmsByCategories, Dictionary<MarkingUiCategory, List<ParamInfo>> availableNnamingPartsByCategories)
        {
            // Must be stored before InitTabs runs, because every tab and node built there reads
            // and writes rule objects on _sas.
            _sas = sas;
            // The subscription happens before InitTabs. Any PropertyChanged that the VM raises
            // while InitTabs assigns rules and view models therefore reaches SettingsChangeed with
            // a partly built tree. The handler's try blocks tolerate that.
            _sas.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            // Builds every node and tab from the UI flags, then ends with one
            // SettingsChangeed(null, null) call so all tabs refresh their images against the
            // finished tree.
            InitTabs(markingUiSettings, filteringVmsByCategories, availableNnamingPartsByCategories);

        }
        #endregion

        /// <summary>
        /// Base pack URI for tree icons inside this assembly. Each node appends a file name such as
        /// "Plate.png" to it when setting ImageResourceName.
        /// </summary>
        string TreeImagesBasePath
        {
            get
            {
                return "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration" +
                  "\\Resources\\Images\\Tree\\";
            }
        }


        /// <summary>
        /// Each top-level flag on markingUiSettings adds one node to TreeNodes, in the order the
        /// blocks appear. Inside a node, optional tabs are appended in the order of their if
        /// blocks, so reordering the blocks reorders the tabs. Missing naming-rule objects on _sas
        /// are created before their view models are built, so after this runs the VM holds non-null
        /// rules for every naming tab that was shown.
        /// </summary>
        void InitTabs(MarkingConfigUISettings markingUiSettings, Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> filteringVmsByCategories, Dictionary<MarkingUiCategory, List<ParamInfo>> availableNamingPartsByCategoriesVms)
        {
            // The frame node is added even when availableNamingPartsByCategoriesVms is null. It
            // then has an empty tab list, and its Data is whatever FrameMarkingRules already held,
            // which may be null.
            if (markingUiSettings.AddFrameNamingNode)
            {
                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (availableNamingPartsByCategoriesVms != null)
                {
                    // Creates a default frame configuration only when none exists, so saved rules
                    // are never replaced here.
                    if (_sas.FrameMarkingRules == null) _sas.FrameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();

                    // Guarantees a rule object before the view model is built, because
                    // InitFrameNamigRulesViewModel reads from it.
                    if (_sas.FrameMarkingRules.FrameNamingRule == null) _sas.FrameMarkingRules.FrameNamingRule = new NamingRuleByParameter();


                    // Reads the HostFrame list from the dictionary without a ContainsKey check.
                    // The dictionary must contain that key whenever it is non-null. The resulting
                    // view model is stored on the rules object so the tab below and the settings
                    // share one instance.
                    _sas.FrameMarkingRules.FrameNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.FrameNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);

                    // All three frame naming tabs use the same tab key
                    // "MarkingByParametersConfigTab". They differ only in their title and in the
                    // view model set as Data.
                    FrameMarkingConfigTabProvider jobNameTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelJobName", "Job Name"));
                    jobNameTab.TabOutterImageVisible = false;
                    jobNameTab.GroupBoxDisplayName = null;
                    jobNameTab.Data = _sas.FrameMarkingRules.FrameNamingRuleVM;
                    tabProviders.Add(jobNameTab);


                    // Same pattern as the job-name rule: create if missing, build the view model
                    // from the HostFrame parameter list, then bind a tab to it.
                    if (_sas.FrameMarkingRules.MarkNamingRule == null) _sas.FrameMarkingRules.MarkNamingRule = new NamingRuleByParameter();


                    // Uses the same HostFrame parameter list and default-selection logic as the
                    // job-name tab, so both start with the same preferred parameter when empty.
                    _sas.FrameMarkingRules.MarkNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.MarkNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);

                    FrameMarkingConfigTabProvider bundleNameTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelBundleName", "Bundle Name"));
                    bundleNameTab.TabOutterImageVisible = false;
                    bundleNameTab.GroupBoxDisplayName = null;
                    bundleNameTab.Data = _sas.FrameMarkingRules.MarkNamingRuleVM;
                    tabProviders.Add(bundleNameTab);



                    // The third frame naming rule follows the same create-then-bind sequence. Its
                    // view model also comes from the HostFrame list.
                    if (_sas.FrameMarkingRules.ComponentNamingRule == null) _sas.FrameMarkingRules.ComponentNamingRule = new NamingRuleByParameter();

                    _sas.FrameMarkingRules.ComponentNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.ComponentNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);

                    FrameMarkingConfigTabProvider componentNameTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelComponentName", "Component Name"));
                    componentNameTab.TabOutterImageVisible = false;
                    componentNameTab.GroupBoxDisplayName = null;
                    componentNameTab.Data = _sas.FrameMarkingRules.ComponentNamingRuleVM;
                    tabProviders.Add(componentNameTab);
                }


                // The third argument is the node's key; the first is the localized caption with an
                // English fallback.
                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionFrameMark", "Frame"), tabProviders, "FrameMarkingSettings");
                node0.ImageResourceName = TreeImagesBasePath + "MainSettings.png";
                node0.Data = _sas.FrameMarkingRules;
                // Visibility for the frame node comes from the HostFrame entry of TabsUiSettings.
                // The plates, studs and CLT nodes all use the StructuralFraming entry.
                node0.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.HostFrame];
                TreeNodes.Add(node0);
            }


            // Plates node: an optional common-settings tab, a Mark tab that is always present,
            // optional naming-rule tabs, then optional module, position and annotation tabs, all
            // bound to PlatesMarkingRules.
            if (markingUiSettings.AddPlatesMarkingNode)
            {
                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (markingUiSettings.AddCommonSettingsTab)
                {
                    PlatesMarkingConfigTabProvider csTab = new PlatesMarkingConfigTabProvider("CommonPlatesMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"));
                    csTab.TabOutterImageVisible = false;
                    csTab.GroupBoxDisplayName = null;
                    // The common-settings tab and the Mark tab share the same PlatesMarkingRules
                    // object as Data and differ only by tab key.
                    csTab.Data = _sas.PlatesMarkingRules;
                    tabProviders.Add(csTab);
                }

                PlatesMarkingConfigTabProvider configTab = new PlatesMarkingConfigTabProvider("MarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"));
                configTab.TabOutterImageVisible = false;
                configTab.GroupBoxDisplayName = null;
                configTab.Data = _sas.PlatesMarkingRules;
                tabProviders.Add(configTab);



                // The null-conditional call yields null when the dictionary is null, and null ==
                // true is false. A missing dictionary and a missing StructuralFraming key
                // therefore both skip this tab without throwing.
                if (markingUiSettings.AddMaterialTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.PlatesMarkingRules.MaterialNamingRule == null) _sas.PlatesMarkingRules.MaterialNamingRule = new NamingRuleByParameter();
                    // The material view model is built from the StructuralFraming parameter list.
                    // Its default pick prefers a material-like parameter, as traced in
                    // InitMaterialNamigRulesViewModel.
                    _sas.PlatesMarkingRules.MaterialNamingRuleVM = InitMaterialNamigRulesViewModel(_sas.PlatesMarkingRules.MaterialNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    // Naming-rule tabs under the plates node use FrameMarkingConfigTabProvider
                    // with the shared "MarkingByParametersConfigTab" key, the same as the frame
                    // tabs.
                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelMaterial", "Material"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.PlatesMarkingRules.MaterialNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                // The type-name and type-ID tabs both use InitMemberTypesNamigRulesViewModel. They
                // get the same default-preference chain but keep separate rule objects and view
                // models.
                if (markingUiSettings.AddMemberTypeNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.PlatesMarkingRules.MemberTypeNamingRule == null) _sas.PlatesMarkingRules.MemberTypeNamingRule = new NamingRuleByParameter();
                    _sas.PlatesMarkingRules.MemberTypeNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.PlatesMarkingRules.MemberTypeNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeName", "Type Name"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.PlatesMarkingRules.MemberTypeNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                if (markingUiSettings.AddMemberTypeIdNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.PlatesMarkingRules.MemberTypeIdNamingRule == null) _sas.PlatesMarkingRules.MemberTypeIdNamingRule = new NamingRuleByParameter();
                    _sas.PlatesMarkingRules.MemberTypeIdNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.PlatesMarkingRules.MemberTypeIdNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);
                    
                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeID", "Type ID"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.PlatesMarkingRules.MemberTypeIdNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                // AddModuleMarkingNode adds a tab inside this node, not a separate tree node. The
                // studs node repeats the same check.
                if (markingUiSettings.AddModuleMarkingNode)
                {
                    ModuleMarkingConfigTabProvider configTab0 = new ModuleMarkingConfigTabProvider("ModuleMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionModuleMarkingConfiguration", "Module Mark"));
                    configTab0.TabOutterImageVisible = false;
                    configTab0.GroupBoxDisplayName = null;
                    configTab0.Data = _sas.PlatesMarkingRules;
                    tabProviders.Add(configTab0);
                }

                // The position-marking and annotation tabs are gated by the per-category
                // Visibility values rather than by boolean flags. Only Visibility.Visible adds
                // them; Hidden and Collapsed both skip them.
                if (markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming].PrintElementPositionMarkingVisible == Visibility.Visible)
                {
                    PlatesMarkingConfigTabProvider positionMarkingConfigTab = new PlatesMarkingConfigTabProvider("PositionMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"));
                    positionMarkingConfigTab.TabOutterImageVisible = false;
                    positionMarkingConfigTab.GroupBoxDisplayName = null;
                    positionMarkingConfigTab.Data = _sas.PlatesMarkingRules;
                    tabProviders.Add(positionMarkingConfigTab);
                }

                if (markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming].ElementAnnotationTabVisible == Visibility.Visible)
                {
                    PlatesMarkingConfigTabProvider elementAnnotationConfigTab = new PlatesMarkingConfigTabProvider("ElementAnnotationConfigTab", FramingLocalizationUtils.GetString("labelAnnotation", "Annotation"));
                    elementAnnotationConfigTab.TabOutterImageVisible = false;
                    elementAnnotationConfigTab.GroupBoxDisplayName = null;
                    elementAnnotationConfigTab.Data = _sas.PlatesMarkingRules;
                    tabProviders.Add(elementAnnotationConfigTab);
                }

                // Node key "PlatesMarkingSettings". Its Data is the same PlatesMarkingRules object
                // that every plates tab uses.
                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionPlatesAndRimJoists", "Plates/Rim Joists"), tabProviders, "PlatesMarkingSettings");
                node0.ImageResourceName = TreeImagesBasePath + "Plate.png";
                node0.Data = _sas.PlatesMarkingRules;
                node0.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming];
                TreeNodes.Add(node0);
            }

            // Studs node: same tab sequence as plates, but bound to StudsMarkingRules. No Data is
            // assigned to the node itself, only to its tabs.
            if (markingUiSettings.AddStudsMarkingNode)
            {
                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (markingUiSettings.AddCommonSettingsTab)
                {
                    StudsMarkingConfigTabProvider csTab = new StudsMarkingConfigTabProvider("CommonStudsMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"));
                    csTab.TabOutterImageVisible = false;
                    csTab.GroupBoxDisplayName = null;
                    csTab.Data = _sas.StudsMarkingRules;
                    tabProviders.Add(csTab);
                }

                StudsMarkingConfigTabProvider configTab = new StudsMarkingConfigTabProvider("MarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"));
                configTab.TabOutterImageVisible = false;
                configTab.GroupBoxDisplayName = null;
                configTab.Data = _sas.StudsMarkingRules;
                tabProviders.Add(configTab);



                // Material tab for studs: the rule is created if missing and the view model is
                // built from the StructuralFraming list, as for plates.
                if (markingUiSettings.AddMaterialTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.StudsMarkingRules.MaterialNamingRule == null) _sas.StudsMarkingRules.MaterialNamingRule = new NamingRuleByParameter();
                    _sas.StudsMarkingRules.MaterialNamingRuleVM = InitMaterialNamigRulesViewModel(_sas.StudsMarkingRules.MaterialNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelMaterial", "Material"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.StudsMarkingRules.MaterialNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                // Type-name tab for studs, sharing the member-type default chain with the plates
                // and details tabs.
                if (markingUiSettings.AddMemberTypeNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.StudsMarkingRules.MemberTypeNamingRule == null) _sas.StudsMarkingRules.MemberTypeNamingRule = new NamingRuleByParameter();
                    _sas.StudsMarkingRules.MemberTypeNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.StudsMarkingRules.MemberTypeNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeName", "Type Name"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.StudsMarkingRules.MemberTypeNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                // Type-ID tab for studs. Its rule object and view model are separate from the
                // type-name ones even though both come from the same parameter list.
                if (markingUiSettings.AddMemberTypeIdNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.StudsMarkingRules.MemberTypeIdNamingRule == null) _sas.StudsMarkingRules.MemberTypeIdNamingRule = new NamingRuleByParameter();
                    _sas.StudsMarkingRules.MemberTypeIdNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.StudsMarkingRules.MemberTypeIdNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeID", "Type ID"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.StudsMarkingRules.MemberTypeIdNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                if (markingUiSettings.AddModuleMarkingNode)
                {
                    ModuleMarkingConfigTabProvider configTab0 = new ModuleMarkingConfigTabProvider("ModuleMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionModuleMarkingConfiguration", "Module Mark"));
                    configTab0.TabOutterImageVisible = false;
                    configTab0.GroupBoxDisplayName = null;
                    configTab0.Data = _sas.StudsMarkingRules;
                    tabProviders.Add(configTab0);
                }

                // The studs position-marking tab reads the same StructuralFraming visibility flag
                // as the plates one, so both appear or neither does.
                if (markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming].PrintElementPositionMarkingVisible == Visibility.Visible)
                {
                    StudsMarkingConfigTabProvider positionMarkingConfigTab = new StudsMarkingConfigTabProvider("PositionMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"));
                    positionMarkingConfigTab.TabOutterImageVisible = false;
                    positionMarkingConfigTab.GroupBoxDisplayName = null;
                    positionMarkingConfigTab.Data = _sas.StudsMarkingRules;
                    tabProviders.Add(positionMarkingConfigTab);
                }



                // The annotation tab here is built with PlatesMarkingConfigTabProvider but bound
                // to StudsMarkingRules, so its Data decides which rules it edits.
                if (markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming].ElementAnnotationTabVisible == Visibility.Visible)
                {
                    PlatesMarkingConfigTabProvider elementAnnotationConfigTab = new PlatesMarkingConfigTabProvider("ElementAnnotationConfigTab", FramingLocalizationUtils.GetString("labelAnnotation", "Annotation"));
                    elementAnnotationConfigTab.TabOutterImageVisible = false;
                    elementAnnotationConfigTab.GroupBoxDisplayName = null;
                    elementAnnotationConfigTab.Data = _sas.StudsMarkingRules;
                    tabProviders.Add(elementAnnotationConfigTab);
                }



                // Node key "StudsMarkingSettings". Visibility follows the StructuralFraming entry,
                // as for plates.
                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionStudsAndJoists", "Studs/Joists"), tabProviders, "StudsMarkingSettings");
                node0.ImageResourceName = TreeImagesBasePath + "Stud.png";
                node0.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming];
                TreeNodes.Add(node0);
            }

            // CLT panels node: an optional common tab and a Mark tab, both bound to
            // CltPanelsMarkingRules, with no naming-rule tabs.
            if (markingUiSettings.AddCltPanelsMarkingNode)
            {
                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (markingUiSettings.AddCommonSettingsTab)
                {
                    CltPanelsMarkingConfigTabProvider configTab0 = new CltPanelsMarkingConfigTabProvider("CommonMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"));
                    configTab0.TabOutterImageVisible = false;
                    configTab0.GroupBoxDisplayName = null;
                    configTab0.Data = _sas.CltPanelsMarkingRules;
                    tabProviders.Add(configTab0);
                }

                CltPanelsMarkingConfigTabProvider configTab = new CltPanelsMarkingConfigTabProvider("MarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"));
                configTab.TabOutterImageVisible = false;
                configTab.GroupBoxDisplayName = null;
                configTab.Data = _sas.CltPanelsMarkingRules;
                tabProviders.Add(configTab);

                // No Data is assigned to this node, only to its two tabs.
                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionCltPanels", "CLT Panels"), tabProviders, "CltPanelsMarkingSettings");
                node0.ImageResourceName = TreeImagesBasePath + "CltPanels.png";
                node0.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming];
                TreeNodes.Add(node0);
            }

            // Needs the flag, a non-null dictionary, the StructuralFraming key and a non-null
            // value. The && chain stops at the first false, so the indexer is never reached
            // without its key.
            if (markingUiSettings.AddFiltersNode && filteringVmsByCategories != null && filteringVmsByCategories.ContainsKey(MarkingUiCategory.StructuralFraming) && filteringVmsByCategories[MarkingUiCategory.StructuralFraming] != null)
            {
                // Copies saved filter settings into the three filter view models, one per index.
                // When FilterRules or Filters is null, the ?. chain passes null instead of
                // throwing. When Filters is present it must hold at least three entries, because
                // indexes 0, 1 and 2 are read.
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFraming].Filter1, _sas.FilterRules?.Filters?[0]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFraming].Filter2, _sas.FilterRules?.Filters?[1]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFraming].Filter3, _sas.FilterRules?.Filters?[2]);

                // Storing the filtering view model on _sas lets the settings reach the same object
                // that the tab and node below display.
                _sas.FilteringVM = filteringVmsByCategories[MarkingUiCategory.StructuralFraming];

                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                // The filtering tab uses StudsMarkingConfigTabProvider with key
                // "FilteringConfigTab". Its Data is the filtering view model rather than a rules
                // object.
                StudsMarkingConfigTabProvider configTab = new StudsMarkingConfigTabProvider("FilteringConfigTab", FramingLocalizationUtils.GetString("globalCaptionElementFiltering", "Element Filtering"));
                configTab.TabOutterImageVisible = false;
                configTab.GroupBoxDisplayName = null;
                configTab.Data = _sas.FilteringVM;
                tabProviders.Add(configTab);

                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionElementFiltering", "Element Filtering"), tabProviders, "FilteringSettings");
                node0.ImageResourceName = TreeImagesBasePath + "Stud.png";
                node0.Data = _sas.FilteringVM;
                // Visibility here is bound to markingUiSettings itself, not to one of its
                // per-category TabsUiSettings entries.
                node0.VisibilitySettings = markingUiSettings;
                TreeNodes.Add(node0);
            }

            // Wooden details node: common and Mark tabs bound to WoodenDetailsMarkingRules,
            // naming-rule tabs, and then possibly a separate details-filtering node.
            if (markingUiSettings.AddDetailsNode)
            {
                ObservableCollectionEx<ITreeViewTabProvider> tabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (markingUiSettings.AddCommonSettingsTab)
                {
                    DetailsMarkingConfigTabProvider csTab = new DetailsMarkingConfigTabProvider("CommonMarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"));
                    csTab.TabOutterImageVisible = false;
                    csTab.GroupBoxDisplayName = null;
                    csTab.Data = _sas.WoodenDetailsMarkingRules;
                    tabProviders.Add(csTab);
                }

                DetailsMarkingConfigTabProvider configTab = new DetailsMarkingConfigTabProvider("MarkingConfigTab", FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"));
                configTab.TabOutterImageVisible = false;
                configTab.GroupBoxDisplayName = null;
                configTab.Data = _sas.WoodenDetailsMarkingRules;
                tabProviders.Add(configTab);



                // The material rule for details checks and reads the StructuralFramingDetails key,
                // unlike the type-name and type-ID tabs below, which use StructuralFraming.
                if (markingUiSettings.AddMaterialTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFramingDetails) == true)
                {
                    if (_sas.WoodenDetailsMarkingRules.MaterialNamingRule == null) _sas.WoodenDetailsMarkingRules.MaterialNamingRule = new NamingRuleByParameter();
                    // The view model is built and stored on the rules even when the details
                    // parameter list is empty. Only the tab itself depends on the count check that
                    // follows.
                    _sas.WoodenDetailsMarkingRules.MaterialNamingRuleVM = InitMaterialNamigRulesViewModel(_sas.WoodenDetailsMarkingRules.MaterialNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFramingDetails);
                    // An empty parameter list leaves MaterialNamingRuleVM set but adds no Material
                    // tab to this node.
                    if (availableNamingPartsByCategoriesVms[MarkingUiCategory.StructuralFramingDetails].Count > 0)
                    {
                        FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelMaterial", "Material"));
                        userBrefTab.TabOutterImageVisible = false;
                        userBrefTab.GroupBoxDisplayName = null;
                        userBrefTab.Data = _sas.WoodenDetailsMarkingRules.MaterialNamingRuleVM;
                        tabProviders.Add(userBrefTab);
                    }
                }

                // Type-name and type-ID rules for details draw their parameters from the
                // StructuralFraming list and are gated on that key.
                if (markingUiSettings.AddMemberTypeNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.WoodenDetailsMarkingRules.MemberTypeNamingRule == null) _sas.WoodenDetailsMarkingRules.MemberTypeNamingRule = new NamingRuleByParameter();
                    _sas.WoodenDetailsMarkingRules.MemberTypeNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.WoodenDetailsMarkingRules.MemberTypeNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);

                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeName", "Type Name"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.WoodenDetailsMarkingRules.MemberTypeNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                if (markingUiSettings.AddMemberTypeIdNameTab && availableNamingPartsByCategoriesVms?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    if (_sas.WoodenDetailsMarkingRules.MemberTypeIdNamingRule == null) _sas.WoodenDetailsMarkingRules.MemberTypeIdNamingRule = new NamingRuleByParameter();
                    _sas.WoodenDetailsMarkingRules.MemberTypeIdNamingRuleVM = InitMemberTypesNamigRulesViewModel(_sas.WoodenDetailsMarkingRules.MemberTypeIdNamingRule, availableNamingPartsByCategoriesVms, MarkingUiCategory.StructuralFraming);
       
                    FrameMarkingConfigTabProvider userBrefTab = new FrameMarkingConfigTabProvider("MarkingByParametersConfigTab", FramingLocalizationUtils.GetString("labelTypeID", "Type ID"));
                    userBrefTab.TabOutterImageVisible = false;
                    userBrefTab.GroupBoxDisplayName = null;
                    userBrefTab.Data = _sas.WoodenDetailsMarkingRules.MemberTypeIdNamingRuleVM;
                    tabProviders.Add(userBrefTab);
                }

                // Node key "DetailsMarkingSettings". Visibility comes from the
                // StructuralFramingDetails entry.
                TreeViewNodeProvider node0 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionWoodenDetails", "Wooden Details"), tabProviders, "DetailsMarkingSettings");
                node0.ImageResourceName = TreeImagesBasePath + "WoodDetails.png";
                node0.Data = _sas.WoodenDetailsMarkingRules;
                node0.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFramingDetails];
                TreeNodes.Add(node0);

                // The details-filtering node sits inside the details block. It depends on
                // AddDetailsNode and on a non-null StructuralFramingDetails view model, not on
                // AddFiltersNode.
                if (filteringVmsByCategories != null && filteringVmsByCategories.ContainsKey(MarkingUiCategory.StructuralFramingDetails) && filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails] != null)
                {
                    // Same copy as for element filtering, reading FilterDetailsRules. A null rules
                    // object or list gives null, and a present list must hold at least three
                    // entries.
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails].Filter1, _sas.FilterDetailsRules?.Filters?[0]);
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails].Filter2, _sas.FilterDetailsRules?.Filters?[1]);
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails].Filter3, _sas.FilterDetailsRules?.Filters?[2]);

                    // Stored on _sas so the saved details filters and this node's tab share one
                    // view model.
                    _sas.FilteringDetailsVM = filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails];

                    ObservableCollectionEx<ITreeViewTabProvider> tabProviders1 = new ObservableCollectionEx<ITreeViewTabProvider>();

                    StudsMarkingConfigTabProvider configTab1 = new StudsMarkingConfigTabProvider("FilteringConfigTab", FramingLocalizationUtils.GetString("globalCaptionWoodenDetailsFiltering", "Wooden Details Filtering"));
                    configTab1.TabOutterImageVisible = false;
                    configTab1.GroupBoxDisplayName = null;
                    configTab1.Data = _sas.FilteringDetailsVM;
                    tabProviders1.Add(configTab1);

                    // This is added as a separate node after the details node, with key
                    // "FilteringDetailsSettings".
                    TreeViewNodeProvider node1 = new TreeViewNodeProvider(Mui.Localization.GetString("globalCaptionWoodenDetailsFiltering", "Wooden Details Filtering"), tabProviders1, "FilteringDetailsSettings");
                    node1.ImageResourceName = TreeImagesBasePath + "Stud.png";
                    node1.Data = _sas.FilteringDetailsVM;
                    // Visibility follows the StructuralFraming entry, not the
                    // StructuralFramingDetails entry used by the details node.
                    node1.VisibilitySettings = markingUiSettings.TabsUiSettings[MarkingUiCategory.StructuralFraming];
                    TreeNodes.Add(node1);
                }
            } SettingsChangeed(null, null);
        }

        /// <summary>
        /// Builds the selection view model through InitNamigRulesViewModel. When the rule has no
        /// selected parts yet, it preselects one default. It prefers the first available item whose
        /// Id equals either of two fixed ids, and otherwise takes the first available item. For
        /// example, with available [A, B] and no id match, A is moved, leaving Available [B] and
        /// Selected [A].
        /// </summary>
        ListViewItemSelectionViewModel<NamingPartParamInfo> InitFrameNamigRulesViewModel(NamingRuleByParameter namingRules, Dictionary<MarkingUiCategory, List<ParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            var result = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);

            // Only an empty or null selection triggers the default. A rule that already selects
            // parts is left unchanged.
            if (CollectionUtils.IsNullOrEmptyIList(result.SelectedItems))
            {
                var item = result.AvailableItems.FirstOrDefault(x => x.Id == "DOOR_NUMBER-Instance--1--1001203" || x.Id == "ALL_MODEL_MARK-Instance--1--1001203") ?? result.AvailableItems.FirstOrDefault();
                // With no available items, nothing is selected and the view model is returned as
                // built.
                if (item != null)
                {
                    // Removing the item before adding it to SelectedItems keeps one parameter from
                    // appearing in both lists.
                    result.AvailableItems.Remove(item);
                    result.SelectedItems.Add(item);
                }
            }

            return result;
        }
        /// <summary>
        /// Chooses a default material part when nothing is selected, trying five tests in order and
        /// stopping at the first hit. For example, with "Length" (not ElementId) and "Finish
        /// Material" (not ElementId) and no Guid match, the exact-name and ElementId tests fail,
        /// and "Finish Material" wins because its lowercased name contains "material".
        /// </summary>
        ListViewItemSelectionViewModel<NamingPartParamInfo> InitMaterialNamigRulesViewModel(NamingRuleByParameter namingRules, Dictionary<MarkingUiCategory, List<ParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            var result = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);

            if (CollectionUtils.IsNullOrEmptyIList(result.SelectedItems))
            {
                // The fixed Guid string is compared with Value.P.Guid, while the name tests
                // lowercase Name first, so "Material" and "MATERIAL" both match the exact test.
                var item = result.AvailableItems.FirstOrDefault(x => x.Value.P.Guid == "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500") ??
                    result.AvailableItems.FirstOrDefault(x => x.Name.ToLower() == "material") ??
                    result.AvailableItems.FirstOrDefault(x => x.Value.P.ParamStorageType == StorageType.ElementId) ??
                    result.AvailableItems.FirstOrDefault(x => x.Name.ToLower().Contains("material")) ??
                    result.AvailableItems.FirstOrDefault();
                // Falls through to no selection only when AvailableItems is empty, because the
                // last alternative takes the first item.
                if (item != null)
                {
                    // The chosen item is moved, not copied, from Available to Selected.
                    result.AvailableItems.Remove(item);
                    result.SelectedItems.Add(item);
                }
            }

            return result;
        }
        /// <summary>
        /// Member-type default: five fixed ids are tried in order and the first match is moved to
        /// SelectedItems. When none is found, the first available item is used. The last two ids
        /// are the same ones the frame default checks.
        /// </summary>
        ListViewItemSelectionViewModel<NamingPartParamInfo> InitMemberTypesNamigRulesViewModel(NamingRuleByParameter namingRules, Dictionary<MarkingUiCategory, List<ParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            var result = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);

            if (CollectionUtils.IsNullOrEmptyIList(result.SelectedItems))
            {
                var item = result.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1") ??
                    result.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1") ??
                    result.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member-InstanceShared-3897ac6d-c7e7-4a0b-96c7-751965dba46d--1") ??
                    result.AvailableItems.FirstOrDefault(x => x.Id == "DOOR_NUMBER-Instance--1--1001203") ??
                    result.AvailableItems.FirstOrDefault(x => x.Id == "ALL_MODEL_MARK-Instance--1--1001203") ??
                    result.AvailableItems.FirstOrDefault();
                // Nothing is selected only when the available list is empty.
                if (item != null)
                {
                    // Same remove-then-add move as the other defaults, so the lists stay disjoint.
                    result.AvailableItems.Remove(item);
                    result.SelectedItems.Add(item);
                }
            }

            return result;
        }
        /// <summary>
        /// Shared step for all three defaults. It indexes the dictionary by category, so a missing
        /// key throws KeyNotFoundException. Callers must ensure the key is present.
        /// </summary>
        ListViewItemSelectionViewModel<NamingPartParamInfo> InitNamigRulesViewModel(NamingRuleByParameter namingRules, Dictionary<MarkingUiCategory, List<ParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            return NamingRuleByParameter.InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms[paramsCategory]);
        }







        /// <summary>
        /// Has the PropertyChangedEventHandler signature so it can be subscribed to the VM. sender
        /// and e are never read, so InitTabs calls it with nulls to force a refresh. Every tab in
        /// every node is asked to refresh its images with SAS.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            // The outer catch covers the enumeration itself, for example if TreeNodes or a tab
            // list changes during the loop.
            try
            {
                // Walks the tree in insertion order, visiting each tab of each node.
                foreach (TreeViewNodeProvider node0 in TreeNodes)
                    foreach (ITreeViewTabProvider tab0 in node0.TabsProvider)
                        try
                        {
                            // The method is looked up by name on the tab's runtime type. If a tab
                            // type has no public RefreshTabImages, GetMethod returns null and
                            // Invoke throws, and the inner catch skips that tab while the loop
                            // continues with the next one.
                            MethodInfo method = tab0.GetType().GetMethod("RefreshTabImages");
                            // A single argument, the current SAS, is passed. A tab whose
                            // RefreshTabImages takes other parameters throws on Invoke and is
                            // skipped the same way.
                            method.Invoke(tab0, new object[] { SAS });
                        }
                        catch { }
            }
            catch { }
        }
    }
}
