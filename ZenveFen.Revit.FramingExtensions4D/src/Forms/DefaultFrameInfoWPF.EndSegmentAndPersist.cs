/*
 * Builds the tree of join editors for one frame end segment and writes the values edited in the
 * form back into the frame, its default configuration and saved configurations. The end-segment
 * constructor picks a V, L or free-join view model by the segment's join type and creates its rule
 * parameters. It wraps that view model in a tree tab, re-fires the beam type parameters and
 * re-initialises for the frame's configuration type. PersistDefaultSettings uses _mode to choose
 * which view models and managers copy their rule parameter values back. Persist calls it directly,
 * and PersistConfig calls it before handing a non-null configuration to the repository. Most steps
 * run in their own try block that discards exceptions, so one failing update does not stop the
 * ones after it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Linq;

using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using System.Data;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        #region Constructor

        /// <summary>
        /// Editor for a single end segment. The chained constructor runs first with the host type
        /// and the frame's filter, so _typesFilter and _eventAggregator, which the join view models
        /// below read, are used only after it has run.
        /// </summary>
        public DefaultFrameInfoWPF(EndFrameSegment endSegment, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;

            _endSegment = endSegment;
            _mode = mode;
            _frame = frame;
            // PersistDefaultSettings later writes stud, common and offset values into these
            // defaults and copies some of them back onto _frame.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();

            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // This flag is passed to whichever join view model is created below.
            bool calculateWallFormulas = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;

            // Branches are tested V, then L, then free join, and a join type matching none of them
            // leaves treeTabs empty. Each branch creates its view model's rule parameters before
            // wrapping it in a tab, and ReTriggerBeamTypesEndSegment below depends on those
            // parameters already existing.
            if (WallJoinTypeUtils.IsVJoin(endSegment.JoinType))
            {
                VJoinsManager = new VJoinsVmManager();
                var vGroup = new VJoinInfoWPF(endSegment.JoinType, _typesFilter, calculateWallFormulas, _eventAggregator);
                vGroup.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                VJoinsManager.Add(vGroup);

                // The tab's items come from the manager's ViewModels, which at this point hold the
                // single V group added above.
                ObservableCollectionEx<IRuleParameterExtendedProvider> ocRPE = new ObservableCollectionEx<IRuleParameterExtendedProvider>(VJoinsManager.ViewModels);
                var treeObject = new NameIRuleParameterProviderExtended(Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"),
                    ocRPE,
                    "",
                    Visibility.Collapsed);
                treeObject.ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/V_Connections.png";

                treeTabs.Add(treeObject);
            }
            else if (WallJoinTypeUtils.IsLJoin(endSegment.JoinType))
            {
                // ReTriggerBeamTypesEndSegment and the mode 4 write-back in PersistDefaultSettings
                // both reach the L join through this field.
                lJoinInfoOuter = new LJoinInfoVM(endSegment.JoinType, _typesFilter, calculateWallFormulas, _eventAggregator);
                lJoinInfoOuter.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());

                string displayName = "L Connection";

                ObservableCollectionEx<IRuleParameterExtendedProvider> ocRPE = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
                ocRPE.Add(lJoinInfoOuter);
                var treeObject = new NameIRuleParameterProviderExtended(displayName,
                    ocRPE,
                    "",
                    Visibility.Collapsed);

                treeObject.ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png";

                treeTabs.Add(treeObject);

            }
            else if (WallJoinTypeUtils.IsFJoin(endSegment.JoinType))
            {
                FreeJoinsManager = new FJoinsVmManager();
                var fGroup = new FJoinInfoWPF(endSegment.JoinType, _typesFilter, calculateWallFormulas, _eventAggregator);
                fGroup.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                FreeJoinsManager.Add(fGroup);

                // The free-join tab depends on the subtype. T butt joins take their caption and
                // image from treeInfo.TConnection, free L joins reuse the L connection caption and
                // image, and anything else gets the localized free-end caption and image.
                if (WallJoinTypeUtils.IsTButt(endSegment.JoinType))
                {
                    ObservableCollectionEx<IRuleParameterExtendedProvider> ocRPE = new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels);
                    var treeObject = new NameIRuleParameterProviderExtended(treeInfo.TConnection.DisplayName,
                        ocRPE,
                        "TConnection",
                        Visibility.Collapsed);
                    treeObject.ImageResourceName = treeInfo.TConnection.ResourceImage;
                    treeTabs.Add(treeObject);
                }
                else if (WallJoinTypeUtils.IsFreeLJoin(endSegment.JoinType))
                {
                    ObservableCollectionEx<IRuleParameterExtendedProvider> ocRPE = new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels);
                    var treeObject = new NameIRuleParameterProviderExtended("L Connection",
                        ocRPE,
                        "",
                        Visibility.Collapsed);
                    treeObject.ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png";
                    treeTabs.Add(treeObject);
                }
                else
                {
                    ObservableCollectionEx<IRuleParameterExtendedProvider> ocRPE = new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels);
                    var treeObject = new NameIRuleParameterProviderExtended(Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
                        ocRPE,
                        "",
                        Visibility.Collapsed);
                    treeObject.ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Free_End_Connection.png";
                    treeTabs.Add(treeObject);
                }
            }

            // This runs after the tab is built, so the beam type rule parameters created above are
            // re-fired with their current values.
            ReTriggerBeamTypesEndSegment();

            ReInitByConfigurationType(frame.GetConfigurationType());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Re-fires the beam type parameters of each join view model field that is set, skipping
        /// those left null. The whole body shares one try, so an exception in one call skips the
        /// calls after it.
        /// </summary>
        private void ReTriggerBeamTypesEndSegment()
        {
            try
            {
                if (lJoinInfoOuter != null)
                {
                    ReTriggerFrameJoinBeamTypes(lJoinInfoOuter.RuleParameters, lJoinInfoOuter.GroupName);
                }
                if (lJoinInfoInternal != null)
                {
                    ReTriggerFrameJoinBeamTypes(lJoinInfoInternal.RuleParameters, lJoinInfoInternal.GroupName);
                }
                if (FreeJoinsManager != null)
                {
                    FreeJoinsManager.RetrigerBeamType();
                }

                if (VJoinsManager != null)
                {
                    VJoinsManager.RetrigerBeamType();
                }
                if (tJoinInfo != null)
                {
                    ReTriggerFrameJoinBeamTypes(tJoinInfo.RuleParameters, tJoinInfo.GroupName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up three beam type parameters by exact name: the group's own name followed by
        /// "ruleBeamType" (group "Outer" gives "OuterruleBeamType"), and two fixed names. A name
        /// with no match yields null from FirstOrDefault, which RetriggerRuleParameter ignores.
        /// Each lookup has its own try, so a failure on one still tries the next.
        /// </summary>
        public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<ZenveFen.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended> ruleParameters, string groupName)
        {
            try
            {
                try
                {
                    RetriggerRuleParameter(ruleParameters
                    .FirstOrDefault(x => x.Name == (groupName + @"ruleBeamType")));
                }
                catch
                {
                }
                try
                {
                    RetriggerRuleParameter(ruleParameters
                    .FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType"));
                }
                catch
                {
                }

                try
                {
                    RetriggerRuleParameter(ruleParameters
                    .FirstOrDefault(x => x.Name == "LNonRotatableTyperuleBeamType"));
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Assigning ValueString to itself makes its setter run again with the unchanged value, so
        /// whatever the setter triggers is repeated. A null parameter is skipped.
        /// </summary>
        public static void RetriggerRuleParameter(RP.RuleParameterExtended rp)
        {
            try
            {
                if (rp != null)
                {
                    rp.ValueString = rp.ValueString;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// With a frame attached, the values go to the frame and its defaults with persistToXML
        /// false; without one, persistToXML is true.
        /// </summary>
        internal void Persist(Document doc)
        {
            if (_frame != null)
            {
                PersistDefaultSettings(doc, persistToXML: false);
            }
            else
            {
                PersistDefaultSettings(doc, persistToXML: true);
            }
        }


        /// <summary>
        /// Uses _defaultsFrameInfo as the configuration. If it is not a FrameConfigurationInfo, the
        /// cast gives null, and the other overload then skips the write-back and, with the default
        /// GUID "X", the repository call as well.
        /// </summary>
        internal void PersistConfig(Document doc, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X")
        {
            PersistConfig(doc, _defaultsFrameInfo as FrameConfigurationInfo, configurationFileName: configurationFileName,
                isPredefinedConfig: isPredefinedConfig, GUID: GUID);
        }

        /// <summary>
        /// GUID "X" is the default and marks a non-external configuration. Any other GUID replaces
        /// the configuration with the result of ObjectCopier.CloneXML, and the predefined flag and
        /// GUID are then set on that returned object before the cached repository persists it. Any
        /// exception in the sequence is discarded.
        /// </summary>
        internal void PersistConfig(Document doc, FrameConfigurationInfo frameConfigurationInfo, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X")
        {
            try
            {
                // Editor values are written back before the configuration is cloned and persisted.
                if (frameConfigurationInfo != null)
                {
                    PersistDefaultSettings(doc, persistToXML: false);
                }

                bool isExternalConfiguration = GUID != "X";
                if (isExternalConfiguration)
                {
                    frameConfigurationInfo = Classes.Utils.ObjectCopier.CloneXML(frameConfigurationInfo);
                }

                if (frameConfigurationInfo != null)
                {
                    // IsPedefinedConfig changes only when a non-blank file name is given;
                    // otherwise the stored flag stays as it was.
                    if (!string.IsNullOrWhiteSpace(configurationFileName))
                    {
                        frameConfigurationInfo.IsPedefinedConfig = isPredefinedConfig;
                    }

                    if (GUID != "X")
                    {
                        frameConfigurationInfo.GUID = GUID;
                    }

                    // The file name is passed as the configuration name even when it is empty.
                    WallPlusConfigRepository.GetCachedConfigurationsRepository(true)
                        .Persist(frameConfigurationInfo, doc, configurationName: configurationFileName);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the rule parameter values shown in the editors back into their view models,
        /// _defaultsFrameInfo and _frame, choosing the targets by _mode. The blocks for modes 1, 0,
        /// 787 and 4 share an outer try. The final frame-end pass runs for every mode.
        /// </summary>
        private void PersistDefaultSettings(Document doc, bool persistToXML = true)
        {
            try
            {
                #region Modify L end
                try
                {
                    // Nogging managers and UpdateDetails have no try of their own, so an exception
                    // there skips the rest of this block, including bracing and tool settings.
                    if (_mode == 1)
                    {
                        var configType = _frame.GetConfigurationType();
                        var showRules = GLOBAL_SETTINGS.IsTypePreviewVsible(configType);
                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);

                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);

                        // Updates holes on plate plus the three detail managers, each in its own
                        // try.
                        UpdateDetails(doc);
                        try
                        {
                            _bracingInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        try
                        {
                            _bracingCornerInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        try
                        {
                            _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        // These four updates share one try, so a failure in the instance tool
                        // settings skips the type tool settings, the type filter and the
                        // configuration filter.
                        try
                        {
                            instanceToolSettingsVM?.UpdateFromRuleParameters(doc);
                            typeToolSettingsVM?.UpdateFromRuleParameters(doc);
                            _filterTypesVm?.UpdateRuleParameters();
                            _configurationsFilter?.Update();

                        }
                        catch
                        {
                        }

                        try
                        {
                            _bothFrameEndsModifyVm?.UpdateFromRuleParameters();
                        }
                        catch
                        {
                        }

                    }
                }
                catch
                {
                }
                #endregion

                #region Default settings
                try
                {
                    // Unlike mode 1, the tool settings are updated first with no null checks.
                    // instanceToolSettingsVM.Base is then placed on the default wall frame and
                    // persisted before the nogging and detail managers run. HolesOnPlateManager is
                    // not updated in this mode.
                    if (_mode == 0)
                    {
                        instanceToolSettingsVM.UpdateFromRuleParameters(doc);
                        typeToolSettingsVM.UpdateFromRuleParameters(doc);
                        _configurationsFilter?.Update();
                        // This assignment comes after the update above, so the default wall frame
                        // receives a Base that already holds the edited values.
                        _defaultsFrameInfo.DefaultWallFrame.ToolsSettings = instanceToolSettingsVM.Base;
                        instanceToolSettingsVM.Base.Persist();

                        CommonSettingsVm.UpdateFromRuleParameters(doc);
                        _filterTypesVm.UpdateRuleParameters();
                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);

                        try
                        {
                            DetailsOnPlateManager.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }
                        try
                        {
                            DetailsOnStudManager.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }
                        try
                        {
                            AdditionalDetailsManager.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        try
                        {
                            _bracingInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        try
                        {
                            _bracingCornerInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }

                        try
                        {
                            _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
                #endregion

                try
                {
                    // Modes 787 and 88 each write back only a bracing view model. This check sits
                    // inside the outer try, while the mode 88 check further down does not.
                    if (_mode == 787)
                    {
                        _bracingInfoVM.UpdateFromRuleParameters(doc);
                    }
                }
                catch
                {
                }

                // Writes back only the end segment's join view model. The join type is tested in
                // the order L, free, V, and a join type matching none of them changes nothing.
                if (_mode == 4)
                {
                    if (WallJoinTypeUtils.IsLJoin(_endSegment.JoinType))
                    {
                        lJoinInfoOuter.UpdateFromRuleParameters(_endSegment, doc);
                    }

                    else if (WallJoinTypeUtils.IsFJoin(_endSegment.JoinType))
                    {
                        FreeJoinsManager.UpdateFromRuleParameters(_endSegment, doc);
                    }

                    else if (WallJoinTypeUtils.IsVJoin(_endSegment.JoinType))
                    {
                        VJoinsManager.UpdateFromRuleParameters(_endSegment, doc);
                    }
                }
            }
            catch
            {
            }


            #region Update FrameTJoin
            // From here on, each mode check has its own try outside the one above, so these checks
            // run even if an earlier block threw.
            try
            {
                if (_mode == 3)
                {
                    tJoinInfo.UpdateFromRuleParameters(_joinInfo, doc);
                }
            }
            catch
            {
            }
            #endregion

            try
            {
                // Modes 99 and 999 write back the horizontal and the vertical additional element
                // view models respectively.
                if (_mode == 99)
                {
                    _horAdditionalElementInfoVM.UpdateFromRuleParameters(doc);
                }
            }
            catch
            {
            }
            try
            {
                if (_mode == 88)
                {
                    _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                }
            }
            catch
            {
            }
            try
            {
                if (_mode == 999)
                {
                    _verAdditionalElementInfoVM.UpdateFromRuleParameters(doc);
                }
            }
            catch
            {
            }


            #region Update when mode is Opening
            try
            {
                // The opening view models write into _fOpening.OpeningSettings first; the opening
                // settings view model then updates _fOpening itself using _frame.
                if (_mode == 2)
                {
                    _openingVmsManager.UpdateFromRuleParameters(_fOpening.OpeningSettings, doc);

                    _fOpeningSettings.UpdateFromRuleParameters(_fOpening, doc, _frame);
                }
            }
            catch (Exception)
            {
            }
            #endregion

            #region Update plate/lap settings
            try
            {
                // Modes 0 and 1 share the plate, stud, common and offset updates below, each in
                // its own try.
                if (_mode == 0 || _mode == 1)
                {
                    _plateVmsManager?.Update();
                }
            }
            catch
            {
            }
            #endregion

            #region Update Studs
            try
            {
                if (_mode == 0 || _mode == 1)
                {
                    // The default stud info reads its rule parameters first. Its values are copied
                    // onto the frame only when a frame is attached.
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.UpdateFromRuleParameters(doc);
                    if (_frame != null)
                    {
                        _frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                        _frame.CommonWallFrameInfo.SameStartEndOffset = this._defaultsFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset;
                        _frame.CommonWallFrameInfo.StudSpacingType = this._defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType;

                        _frame.CommonWallFrameInfo.Spacing = this._defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing;
                        // DGR1 follows the spacing type. Start and End copy DGR1 as is, while Both
                        // copies DGL1 into DGR1 so the two ends match (DGL1 400 and DGR1 300 give
                        // 400 and 400). Any other spacing type leaves the frame's DGR1 unchanged,
                        // and DGL1 is copied the same way in every case.
                        switch (_defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType)
                        {
                            case SpacingType.Start:
                                _frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                                break;
                            case SpacingType.Both:
                                _frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                break;
                            case SpacingType.End:
                                _frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
            #endregion

            #region Update common settings
            try
            {
                if (_mode == 0 || _mode == 1)
                {
                    _defaultsFrameInfo.DefaultWallCommonInfo.UpdateFromRuleParameters(doc);
                    _ridgeVmsManager?.Update();
                }
            }
            catch
            {
            }
            #endregion

            #region Update offsets
            try
            {
                if (_mode == 0 || _mode == 1)
                {
                    _defaultsFrameInfo.DefaultWallOffsetsInfo.UpdateFromRuleParameters(doc);
                }
            }
            catch
            {
            }
            #endregion



            #region Update framing types
            try
            {
                // All five join view models write into the default wall frame inside one try, so
                // the first one that throws skips the ones after it.
                if (_mode == 0)
                {
                    lJoinInfoOuter.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);
                    lJoinInfoInternal.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);

                    tJoinInfo.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);

                    FreeJoinsManager.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);

                    VJoinsManager.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);
                }
            }
            catch
            {
            }
            #endregion


            try
            {
                // Runs for every mode after the write-back, on the defaults first and then on the
                // frame. Both calls share one try, so if the first throws, the frame is not
                // processed.
                var f = new ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V.IfDoNotMakePanelsThenVIsCutEnds();
                f.Process(_defaultsFrameInfo);
                f.Process(_frame);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each detail manager has its own try, so one failing update does not stop the others.
        /// </summary>
        public void UpdateDetails(Autodesk.Revit.DB.Document doc)
        {
            #region Update details
            try
            {
                HolesOnPlateManager.UpdateFromRuleParameters(doc);
            }
            catch
            {
            }
            try
            {
                DetailsOnPlateManager.UpdateFromRuleParameters(doc);
            }
            catch
            {
            }
            try
            {
                DetailsOnStudManager.UpdateFromRuleParameters(doc);
            }
            catch
            {
            }

            try
            {
                AdditionalDetailsManager.UpdateFromRuleParameters(doc);
            }
            catch
            {
            }
            #endregion
        }

        /// <summary>
        /// Writes back whichever opening configuration is set, and both can run in one call. For a
        /// joined opening, only the top cripple update is guarded, so an exception in the other
        /// joined updates reaches the caller.
        /// </summary>
        public void PersistDefaultSettingsOpening(Document doc, bool persistToXML = true)
        {

            if (this._openingConfig != null)
            {
                PersistOpeningFromModifyOpeningConfigs(doc);
            }

            if (this._joinedOpeningConfig != null)
            {
                _joinedTrimmerVM.UpdateFromRuleParameters();
                _joinedOpeningVmsManager.UpdateFromRuleParameters();
                

                
                _joinedBottomTrimmerVm.UpdateFromRuleParameters();
                _joinedBottomTrimmerCustomVm.UpdateCustomJoinParameters();
                try
                {
                    _joinedOpeningVmsManager.TopCripple.UpdateRuleParameters();

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The material type is read from the main window's combo box, whose selected item must be
        /// an EnumerationMember with a Value convertible to StructuralMaterialType. With no
        /// selection or another item type, the exception is discarded and the stored type is kept.
        /// The opening view models then write into _openingConfig before the config reads its own
        /// rule parameters, both inside one try.
        /// </summary>
        public void PersistOpeningFromModifyOpeningConfigs(Document doc)
        {

            try
            {
                this._openingConfig.MeterialType = (Autodesk.Revit.DB.Structure.StructuralMaterialType)(((ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension.EnumerationMember)(_formWindow.cbMaterialType.SelectedItem)).Value);
            }
            catch
            {
            }
            try
            {
                _openingVmsManager.UpdateFromRuleParameters(this._openingConfig, doc);
                this._openingConfig.UpdateFromRuleParameters(doc);
            }
            catch
            {
            }
        }

        #endregion
    }
}
