/*
 * Builds the tree of tabs for the frame defaults window and reacts to edits of its rule
 * parameters. Both constructors shown chain to a shared constructor with an empty types filter and
 * then fill treeTabs. One fills it with a single assembly-view node. The other fills it with
 * detail, hole and additional-detail tabs, each backed by a view-model manager whose rule
 * parameters are created against the document before the tab wraps its view models. Edits arrive
 * through the public PropertyChanged handler, which hands rule parameters to a private dispatcher
 * that chooses by name whether to copy common settings to studs or plates, lock them, or ask the
 * multi-config controller or the refresh callback to rebuild controls for a new configuration or
 * material.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Autodesk.Revit.DB.Plumbing;
using Ac.Mui;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingDimensioning;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Forms.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Win32 GDI call that frees a GDI object handle, such as a bitmap handle; it returns false
        /// when the handle is not valid or is still selected into a device context.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        private bool _valueChanging;
        private FrameHostType _frameType;

        private DefaultFrameInfo _defaultsFrameInfo;

        /// <summary>
        /// Top-level nodes of the window's tree; each node carries a display name, the providers
        /// whose rule parameters it shows, and a key string such as AssemblyViews or
        /// DetailsOnHorElements.
        /// </summary>
        private ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs;

        private OpeningVmsManager _openingVmsManager;
        private JoindeOpeningVmsManager _joinedOpeningVmsManager;
        private CommonFramingSettingsVM commonSettingsVM;
        public InstanceToolSettingsVM instanceToolSettingsVM;
        public TypeToolSettingsVM typeToolSettingsVM;

        private FrameConfigurationsFilterVm _configurationsFilter;
        public FilterTypesVm _filterTypesVm;
        private LJoinInfoVM lJoinInfoOuter;
        private LJoinInfoVM lJoinInfoInternal;
        private TJoinInfoVM tJoinInfo;

        private FJoinsVmManager FreeJoinsManager;
        private VJoinsVmManager VJoinsManager;

        public NoggingInfoVmsManager StandartNoggingsManager;
        public NoggingInfoVmsManager VerticalNoggingsManager;
        public NoggingInfoVmsManager VerticalFreeNoggingsManager;

        private NoggingInfoVmsManager CutOpeningNoggingsManager;

        /// <summary>
        /// The second constructor fills each of these detail managers with one view model per tab
        /// page and then creates their rule parameters.
        /// </summary>
        private DetailOnStudVmManager DetailsOnStudManager;
        private DetailsOnPlateVmManager DetailsOnPlateManager;
        /// <summary>
        /// Same manager type as DetailsOnPlateManager, but filled from the holes configuration and
        /// with false as the first VerticalHolesElementVM flag.
        /// </summary>
        private DetailsOnPlateVmManager HolesOnPlateManager;
        private AdditionalDetailVmManager AdditionalDetailsManager;
        private RidgeVmsManager _ridgeVmsManager;
        private PlateVmsManager _plateVmsManager;

        // Frame
        private TotalFrame _frame;
        /// <summary>
        /// Document the rule parameters are created against; both constructors shown set it.
        /// </summary>
        private Document _doc;
        private int _mode;

        private FrameOpening _fOpening;
        private DefaultOpeningFrameInfo _fOpeningSettings;

        private TJoinInfo _joinInfo;

        private AdditionalElementCreateData _additionlElementInfo;
        private AdditionalVerticalInfo _additionlVertElementInfo;

        private EndFrameSegment _endSegment;

        private NoggingBlockVm _horAdditionalElementInfoVM;
        private VerAdditionalElementVM _verAdditionalElementInfoVM;

        private BracingInfoVM _bracingInfoVM;
        private BracingInfoVM _bracingCornerInfoVM;
        private BraceGroupSettingsVM _bracingGroupInfoVM;

        private IMultiConfigController _formMultiConfigController;
        /// <summary>
        /// Refreshed with the new material after a material change; when it is null, that refresh
        /// is skipped.
        /// </summary>
        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager OpeningConfigOrJoinedOpeningConfigController;
        /// <summary>
        /// Readonly, so only a constructor can set it; the second constructor sets it from the main
        /// window argument.
        /// </summary>
        private readonly MainWindow _formWindow;
        /// <summary>
        /// Refresh callback from the second constructor; the dispatcher calls it with the
        /// configuration and material only when FormMultiConfigController is null.
        /// </summary>
        private Action<ConfigurationType, StructuralMaterialType> _refreshControls;
        private FrameInfoOpeningConfig _openingConfig;
        private JoinedTrimmerVM _joinedTrimmerVM;
        private JoinedBottomTrimmerVM _joinedBottomTrimmerVm;
        private JoinedBottomTrimmerCustomVm _joinedBottomTrimmerCustomVm;
        private JoinedOpeningConfig _joinedOpeningConfig;
        private BothEndModifyVmManager _bothFrameEndsModifyVm;
        private TypesFilter _typesFilter;

        /// <summary>A types filter with no rule set: it lets every type through.</summary>
        public static TypesFilter GetEmptyTypesFilter()
        {
            return new TypesFilter();
        }

        /// <summary>
        /// Builds the tree of the assembly views window: one node whose page is an assembly view
        /// configuration, by which the window shows its assembly view tabs (the configurations
        /// themselves come from the window's configuration manager). The flag is not read: no caller
        /// shows what it selects.
        /// </summary>
        public DefaultFrameInfoWPF(bool flag, Document doc, FrameHostType ft)
            : this(ft, GetEmptyTypesFilter())
        {
            _doc = doc;
            // Gives the tree a single Assembly node whose provider list holds one new
            // AssemblyViewConfig and whose key is AssemblyViews.
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>
            {
                new NameIRuleParameterProviderExtended(Localization.GetString("globalCaptionAssembly", "Assembly"),
                    new ObservableCollectionEx<IRuleParameterExtendedProvider> { new AssemblyViewConfig() }, "AssemblyViews")
            };
        }

        /// <summary>
        /// Detail configuration the tabs are built from; the second constructor sets it first,
        /// before any view model is made.
        /// </summary>
        public FrameDetailsConfiguration DetailsConfiguration { get; set; }
        /// <summary>
        /// Builds four detail tabs from the detail configuration: details on plates, vertical
        /// holes, details on studs and additional details. Each manager is filled with all its
        /// pages first. Only then does it get CreateRuleParameters with the document, an empty
        /// string, the beam types cache and the configuration type, after which the tab wraps the
        /// manager's view models. The ft argument goes only to the chained constructor, while mt
        /// and the global frame host type build the tree info.
        /// </summary>
        public DefaultFrameInfoWPF(FrameDetailsConfiguration detailConfiguration,
            Document doc,
            BeamTypesCahce globalDetails,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            Action<ConfigurationType, StructuralMaterialType> refreshControls,
            StructuralMaterialType mt)
            : this(ft, GetEmptyTypesFilter())
        {
            // Any exception stops the remaining steps and is swallowed, leaving only the tabs
            // added so far; for example, a DetailsOnPlates.AdditionalTabs list with fewer than
            // four entries ends the build before the first tab is added.
            try
            {
                DetailsConfiguration = detailConfiguration;
                // Every VerticalHolesElementVM below gets this null filter, not the empty filter
                // given to the chained constructor.
                var tTypesFilter = (TypesFilter)null;

                _refreshControls = refreshControls;
                _formWindow = mainWindow;

                _doc = doc;

                // Built from GLOBAL_STATE.FRAME_HOST_TYPE rather than from ft; it supplies the
                // display names and image resources for the tabs below.
                treeInfo = new TreeNodesInfoVM(GLOBAL_STATE.FRAME_HOST_TYPE, mt);

                treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

                // Plate details use the base configuration plus AdditionalTabs[0] to [3], giving
                // five pages captioned Details and Details II to V, each built with the flag pair
                // true, false.
                DetailsOnPlateManager = new DetailsOnPlateVmManager();
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates, ct, true, false, Localization.GetString("globalCaptionDetails"), tTypesFilter));
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[0], ct, true, false, $"{Localization.GetString("globalCaptionDetails")} II", tTypesFilter));
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[1], ct, true, false, $"{Localization.GetString("globalCaptionDetails")} III", tTypesFilter));
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[2], ct, true, false, $"{Localization.GetString("globalCaptionDetails")} IV", tTypesFilter));
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[3], ct, true, false, $"{Localization.GetString("globalCaptionDetails")} V", tTypesFilter));
                DetailsOnPlateManager.CreateRuleParameters(doc, "", globalDetails, ct);
                // Starts Collapsed and takes its caption and image from
                // treeInfo.DetailsOnHorElements.
                var tableDetailsOnPlate = new NameIRuleParameterProviderExtended(treeInfo.DetailsOnHorElements.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnPlateManager.ViewModels), "DetailsOnHorElements", Visibility.Collapsed) { ImageResourceName = treeInfo.DetailsOnHorElements.ResourceImage };
                treeTabs.Add(tableDetailsOnPlate);

                // Vertical holes pass false as the first flag, take their captions from
                // tabVerticalHoles, and use the key VerHoleElements for their tab.
                HolesOnPlateManager = new DetailsOnPlateVmManager();
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates, ct, false, false, $"{Localization.GetString("tabVerticalHoles")}", tTypesFilter));
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[0], ct, false, false, $"{Localization.GetString("tabVerticalHoles")} II", tTypesFilter));
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[1], ct, false, false, $"{Localization.GetString("tabVerticalHoles")} III", tTypesFilter));
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[2], ct, false, false, $"{Localization.GetString("tabVerticalHoles")} IV", tTypesFilter));
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[3], ct, false, false, $"{Localization.GetString("tabVerticalHoles")} V", tTypesFilter));
                HolesOnPlateManager.CreateRuleParameters(doc, "", globalDetails, ct);
                var tableHolesOnPlate = new NameIRuleParameterProviderExtended(treeInfo.VertHolesElements.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(HolesOnPlateManager.ViewModels), "VerHoleElements", Visibility.Collapsed) { ImageResourceName = treeInfo.VertHolesElements.ResourceImage };
                treeTabs.Add(tableHolesOnPlate);
                


                // Details on studs pass true for both flags and, as for plates, build five pages
                // from the base configuration and AdditionalTabs[0] to [3].
                DetailsOnStudManager = new DetailOnStudVmManager();
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud, ct, true, true, $"{Localization.GetString("globalCaptionDetails")}", tTypesFilter));
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[0], ct, true, true, $"{Localization.GetString("globalCaptionDetails")} II", tTypesFilter));
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[1], ct, true, true, $"{Localization.GetString("globalCaptionDetails")} III", tTypesFilter));
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[2], ct, true, true, $"{Localization.GetString("globalCaptionDetails")} IV", tTypesFilter));
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[3], ct, true, true, $"{Localization.GetString("globalCaptionDetails")} V", tTypesFilter));
                DetailsOnStudManager.CreateRuleParameters(doc, "", globalDetails, ct);
                var tableDetailsOnStud = new NameIRuleParameterProviderExtended(treeInfo.DetailsOnStud.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnStudManager.ViewModels), "DetailsOnStud", Visibility.Collapsed) { ImageResourceName = treeInfo.DetailsOnStud.ResourceImage };
                treeTabs.Add(tableDetailsOnStud);

                // Additional details take six pages, AdditionalTabs[0] to [5], so that list needs
                // at least six entries; the first page has the bare caption and the others get the
                // numerals II to VI.
                AdditionalDetailsManager = new AdditionalDetailVmManager();
                var ttname = Localization.GetString("globalCaptionAdditionalDetailsTab");
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[0], ttname));
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[1], $"{ttname} II"));
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[2], $"{ttname} III"));
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[3], $"{ttname} IV"));
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[4], $"{ttname} V"));
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[5], $"{ttname} VI"));
                AdditionalDetailsManager.CreateRuleParameters(doc, "", globalDetails, ct);
                // Uses the localized caption as its name but the DetailsOnStud key and image, the
                // same as the stud details tab.
                var tableAdditionalDetails = new NameIRuleParameterProviderExtended(ttname, 
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(AdditionalDetailsManager.ViewModels), "DetailsOnStud", Visibility.Collapsed) {ImageResourceName = treeInfo.DetailsOnStud.ResourceImage};
                treeTabs.Add(tableAdditionalDetails);

                // Called last, once all four tabs exist, with the material type passed to the
                // constructor.
                TreeInfo.SetTabNames(TreeTabs,mt);
            }
            catch
            {
                // ignored
            }
        }
        
        // "Live Updates"

        // Catch changes made to the rule parameters on this form
        // and instantly copy across the information to the
        // FrameInfo according to settings.
        public void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only senders that are RuleParameterExtended are handled, and any other sender is
            // ignored; exceptions from the dispatch are not rethrown to whoever raised the event.
            try
            {
                if (sender is RuleParameterExtended rp)
                {
                    PropertyChanged(rp);
                }

            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Dispatches on the parameter name, and the first match wins: the two use-for-all flags,
        /// the configuration type, depth by core, material, and otherwise a plain value copy. In
        /// CopyValuesSetReadOnly calls, the last two arguments select studs and plates.
        /// </summary>
        private void PropertyChanged(RuleParameterExtended rp)
        {
            

            if (rp.Name == "UseForAllFramingElementsStud")
            {
                if (rp.GetValueBoolean())
                {
                    // The stud flag picks studs with the last two arguments set to true, false,
                    // and the first and third arguments follow the flag. Switching it on gives
                    // (true, false, true, true, false), and switching it off gives (false, false,
                    // false, true, false).
                    CopyValuesSetReadOnly(true, false, true, true, false);
                }
                else
                {
                    CopyValuesSetReadOnly(false, false, false, true, false);
                }
            }
            else if (rp.Name == "UseForAllFramingElementsPlate")
            {
                if (rp.GetValueBoolean())
                {
                    // Mirrors the stud case, with the last two arguments set to false, true so
                    // that plates are the target.
                    CopyValuesSetReadOnly(true, false, true, false, true);
                }
                else
                {
                    CopyValuesSetReadOnly(false, false, false, false, true);
                }
            }
            else if (rp.Name == "ruleConfigurationType")
            {
                try
                {
                    // Enum.Parse throws on a name the enum does not define, which skips the whole
                    // branch and leaves the controls unrefreshed.
                    var ct = (ConfigurationType) Enum.Parse(typeof(ConfigurationType), rp.GetValueString());
                    try
                    {
                        // Falls back to material value 0 when the CommonTypeInfoBaseruleMaterial
                        // parameter is missing, because First then throws, or when its text does
                        // not parse.
                        var mt = (StructuralMaterialType)0;
                        try
                        {
                            mt = (StructuralMaterialType) Enum.Parse(
                                typeof(StructuralMaterialType),
                                CommonSettingsVm.RuleParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial")
                                    .GetValueString());
                        }
                        catch
                        {
                            // ignored
                        }

                        // When the multi-config controller is present it takes the refresh instead
                        // of the callback; both receive the parsed configuration and the material.
                        if (FormMultiConfigController != null)
                        {
                            FormMultiConfigController.RefreshControls(ct, mt);
                        }
                        else
                        {
                            // With neither a controller nor a callback, the new configuration
                            // triggers no refresh at all.
                            _refreshControls?.Invoke(ct, mt);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                catch
                {
                    // ignored
                }
            }
            else if (rp.Name == "CommonTypeInfoBaseruleDepthByCore")
            {
                var flagWallstud = CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsStud", false);
                var flagPlates = CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsPlate", false);
                var userLengths = flagWallstud || flagPlates;
                // Depth by core always passes true for the first two arguments, and the third is
                // true if either flag is set; for example, stud on and plate off gives (true,
                // true, true, true, false).
                CopyValuesSetReadOnly(true, true, userLengths, flagWallstud, flagPlates);
            }
            else if (rp.Name == "CommonTypeInfoBaseruleMaterial")
            {
                try
                {
                    var mt = (StructuralMaterialType) Enum.Parse(typeof(StructuralMaterialType),
                        rp.GetValueString());
                    try
                    {
                        // The material is copied to studs and plates alike, whatever the
                        // use-for-all flags say, unlike the plain copy in the last branch.
                        CopyValuesSetChanged("ruleMaterial", true, true);

                        if (FormMultiConfigController != null)
                        {
                            // Passes ConfigurationType.NONE together with the new material,
                            // whereas the configuration branch passes the parsed type.
                            FormMultiConfigController.RefreshControls(ConfigurationType.NONE, mt);
                        }
                        else
                        {
                            _refreshControls?.Invoke(ConfigurationType.NONE, mt);
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    // Sits in its own try, so the opening controls are still refreshed when the
                    // copy or the control refresh above throws; only a material parse failure
                    // skips both.
                    try
                    {
                        OpeningConfigOrJoinedOpeningConfigController?.RefreshControls(mt);
                    }
                    catch
                    {
                        // ignored
                    }

                }
                catch
                {
                    // ignored
                }
            }
            else
            {
                try
                {
                    // Replace removes every occurrence of CommonTypeInfoBase, so
                    // CommonTypeInfoBaseruleX becomes ruleX, and a name without that text stays
                    // unchanged.
                    var fre = rp.Name.Replace("CommonTypeInfoBase", "");
                    // Any name containing GroupHorizontalCommonTyperuleBeamType maps to
                    // ruleBeamType instead, overriding the stripped name.
                    if (rp.Name.Contains("GroupHorizontalCommonTyperuleBeamType"))
                    {
                        fre = "ruleBeamType";
                    }

                    // The two flags are checked separately: with both set the value goes to studs
                    // and to plates, and with neither set nothing is copied.
                    if (CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsStud", false))
                    {
                        CopyValuesSetChanged(fre, true, false);
                    }

                    if (CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsPlate", false))
                    {
                        CopyValuesSetChanged(fre, false, true);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
