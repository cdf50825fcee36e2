/*
 * Turns the settings of one rotatable frame-end connection into rule parameters for a settings
 * tree, and writes the edited values back into that connection. The Create methods read
 * `_connectionConfig` and add items either directly to `RuleParameters` or to four nested
 * collections, each shown under a group parameter. The matching Update methods find those items
 * again by name and copy their values back. `Init` has to run before any Create or Update method,
 * because all of them read `_doc`, `GroupName` and `_connectionConfig`. Item names are built from
 * `GroupName` plus a fixed suffix and must be identical on the create and update side: a lookup
 * that finds nothing throws inside `First`, the surrounding catch swallows it, and the stored
 * value simply stays as it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Prism.Events;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.Configuration;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Mui = Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Holds one connection being edited; the visibility of its items is driven by `JoinTypeInfo`
    /// flags, by global frame state, and by change notifications handled in `PropertyChangedMy`.
    /// </summary>
    public class RotatableConnectionBaseVM : ComponentWithTypeVM
    {
        /// <summary>
        /// The connection whose values are displayed and written back; it is assigned in `Init` and
        /// read or written by every Create and Update method.
        /// </summary>
        private RotatableConnectionBase _connectionConfig;
        /// <summary>
        /// Material type passed to the beam-type filling calls when type lists are built for the
        /// split fallback and for the custom join combo box.
        /// </summary>
        private StructuralMaterialType _mt;
        /// <summary>
        /// When true, `CreateCustomJoinRuleParameters` always inserts the "-- Select --"
        /// placeholder configuration, even if the definition has no items.
        /// </summary>
        private bool _isInstanceConfiguration;
        /// <summary>
        /// End join type of this connection; it goes into the custom join identity, decides the
        /// free-L check for the core thickness item, and is handed to the split builder as its
        /// connection type.
        /// </summary>
        private WallJoinType _endJoinType;
        /// <summary>
        /// Stored by `Init`; the frame end offset builder uses it for the main-frame check, while
        /// other methods use the inherited `ct` or a `ct` parameter.
        /// </summary>
        private ConfigurationType _ct;
        /// <summary>
        /// Fixed at construction and used only as part of every `CustomJoinTypeIdentity` built
        /// here, so the default config lookup depends on it.
        /// </summary>
        private readonly bool _extendEndsEnabled;
        /// <summary>
        /// Items shown inside the "splitParametersGroup" group; in the shown code only the
        /// lengthen-distance item is added here, and only T-joins display it.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _splitParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Items shown inside the bridging group; `CreateFrameEndNoggingSettingsParameters`
        /// attaches the change handler to this collection before adding its single boolean item.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _bridgingParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Items shown inside the "frameEndOffsetParametersGroup" group, holding core thickness,
        /// two end offsets, and three recalculation flags.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Shared by the side stud offset items and the link-to-wall items, so the group's
        /// visibility check in `SetSideStudOffsetRuleParametersVisibility` and `PropertyChangedMy`
        /// covers both kinds.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _sideStudOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Set in `CreateSplitParameters` and read in `UpdateSplitParameters`, so the lengthen
        /// distance is written back only when the items were built for a T-join.
        /// </summary>
        private bool _isTJoin;
        /// <summary>
        /// Passed on to the split view model and to the custom connection definition, so both
        /// publish through the same aggregator.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Only stores the constructor arguments; `Init` must still be called before any parameter
        /// is built.
        /// </summary>
        public RotatableConnectionBaseVM(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter)
        {
            _extendEndsEnabled = extendEndsEnabled;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Stores the end join context and the instance flag, then runs the base initialisation
        /// with the document, the beam cache and the configuration type, and only after that keeps
        /// the connection. When it returns, every field that the builders read is set.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase connectionConfig, StructuralMaterialType mt, WallJoinType endJoinType, bool isInstanceConfiguration = false)
        {
            _ct = ct;
            _endJoinType = endJoinType;
            _isInstanceConfiguration = isInstanceConfiguration;
            _mt = mt;
            Init(doc, beamCache, ct);
            _connectionConfig = connectionConfig;
            RuleParameters.IsSymbolicPreviewVisible = false;
        }

        /// <summary>
        /// Builds the link-to-wall items, the plate split items, the bridging group and the custom
        /// join page, in that order. Everything sits in one try, so an exception at any step
        /// silently skips all later steps; for example, a failing split build leaves out both the
        /// bridging group and the custom join parameter.
        /// </summary>
        public void CreateLinkToWallRuleParameters(DefaultFrameInfo defaultFrameInfo, bool isVJoin = false, bool isTJoin = false)
        {
            try
            {
                // The link-to-wall items go into the side stud offset collection, so its group
                // must be in `RuleParameters` first; the call adds the group only when it is
                // absent.
                CreateSideStudOffsetAndBuildInPlaceGroup();

                // The same prefix is rebuilt in `SetLinkToWallVisibility`,
                // `UpdateLinkToWallRuleParameters` and `PropertyChangedMy`, and all of them look
                // items up by this exact string.
                var linkToWallGroupName = GroupName + "linkToWall";
                // Evaluated once here; all three items below combine it with the V-join flag, and
                // only the link-to-wall flag also requires a wall.
                var linkToWallVisible = IsLinkToWallVisible();
                //haslinktoWall
                var linkToWallParameter = new RuleParameterExtended
                {
                    IsVisible = linkToWallVisible && GLOBAL_STATE.IsWall() && isVJoin,
                    Group = linkToWallGroupName,
                    Name = linkToWallGroupName + "ruleLinkToWall",
                    Caption = Mui.Localization.GetString("globalCaptionLinkToWall"),
                    ValueString = Convert.ToString(_connectionConfig.LinkToWall)
                };
                // The value is the text "True" or "False" from `Convert.ToString`, and typing the
                // parameter as bool lets `GetValueBoolean` read it back in
                // `UpdateLinkToWallRuleParameters`.
                linkToWallParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(linkToWallParameter);

                // Shares the visibility of the link-to-wall item except for the wall check. The
                // handler in `PropertyChangedMy` keeps this item and link-to-wall from both being
                // true.
                var buildInPlaceParameter = new RuleParameterExtended
                {
                    IsVisible = linkToWallVisible && isVJoin,
                    Group = linkToWallGroupName,
                    Name = linkToWallGroupName + "ruleBuildInPlace",
                    Caption = Mui.Localization.GetString("labelBuildInPlace"),
                    ValueString = Convert.ToString(_connectionConfig.BuildInPlace)
                };
                buildInPlaceParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(buildInPlaceParameter);
                // Unlike the two items above it sets no `Group`, but its name still carries the
                // link-to-wall prefix used for lookup.
                var numberOfElementsParameter = new RuleParameterExtended
                {
                    IsVisible = linkToWallVisible && isVJoin,
                    Name = linkToWallGroupName + "ruleNumberOfElementsLinkOrBuild",
                    Caption = Mui.Localization.GetString("globalCaptionTop_Plate_N"),
                    ValueString = Convert.ToString(_connectionConfig.NumberOfElementsInLinkOrBuild)
                };
                // Typed as int. On update, `GetValueInteger` receives the stored count as its
                // fallback value.
                numberOfElementsParameter.SetDataType(typeof(int));
                _sideStudOffsetParameters.Add(numberOfElementsParameter);
                //Plate split rp
                CreateSplitParameters(ct, isVJoin, isTJoin, defaultFrameInfo, _endJoinType);
                //FrameEndNoggingSettings
                CreateFrameEndNoggingSettingsParameters(isTJoin);
                // Adds the parameter named "customJoinRuleParameter", whose visibility
                // `PropertyChangedMy` toggles when a join type selector changes.
                CreateCustomJoinRuleParameters();
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// True for a wall frame host whose configuration is neither SingleHeader nor WoodLog and
        /// whose selected end type is not a custom join. Because `&amp;&amp;` binds tighter than
        /// `||`, `OPEN_ALL_TREE` alone makes it true; for example, a floor frame host with
        /// `OPEN_ALL_TREE` set still returns true.
        /// </summary>
        private bool IsLinkToWallVisible()
        {
            return (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame) && (ct != ConfigurationType.SingleHeader) && ct != ConfigurationType.WoodLog && !IsCustomJoin(_ruleParameters)
                   || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Called from `PropertyChangedMy` when a join type selector changes. It reapplies the
        /// creation rules without the frame host and configuration type checks, and each lookup is
        /// by the full prefixed name.
        /// </summary>
        private void SetLinkToWallVisibility(bool isCustomJoin, bool isVJoin = false)
        {
            try
            {
                var linkToWallGroupName = GroupName + "linkToWall";
                // Link-to-wall additionally requires a wall, matching its creation rule; the other
                // two items only need a non-custom V-join.
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWallGroupName + "ruleLinkToWall", (!isCustomJoin && GLOBAL_STATE.IsWall()) && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWallGroupName + "ruleBuildInPlace", !isCustomJoin && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWallGroupName + "ruleNumberOfElementsLinkOrBuild", !isCustomJoin && isVJoin);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Records the T-join flag, then builds two alternatives of which only one is visible.
        /// T-joins show a group holding a lengthen distance; other joins show the split parameter
        /// built by `TopAndBottomPlateSplitShortenVm`. The `connectionType` argument is the stored
        /// end join type passed on to that builder.
        /// </summary>
        private void CreateSplitParameters(ConfigurationType ct, bool isVJoin, bool isTJoin, DefaultFrameInfo defaultFrameInfo, WallJoinType connectionType)
        {
            _isTJoin = isTJoin;
            var splitGroupname = GroupName + "Split";
            var splitParametersGroup = new RuleParameterExtended
            {
                IsVisible = isTJoin,
                ToolTipDescription = "Black",
                Name = "splitParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters"),
                ValueObject = _splitParameters
            };
            // Stays null unless the top plate block has a type list that is present but empty. If
            // `UiData` or its list is null, `c?.AllAvailableTypes?.Any()` is null, `null == false`
            // is false, and no fallback list is built.
            CustomConnectionBaseUiData currentUiData = null;
            var c = defaultFrameInfo.TopPlateSettings.Block.UiData;
            if (c?.AllAvailableTypes?.Any() == false)
            {
                currentUiData = new CustomConnectionBaseUiData();
                var outRp = new RuleParameterExtended();
                // Fills a throw-away parameter only to collect its `KeyValues` as the fallback
                // list of available beam types.
                DefaultSettingsUtilities.FillBeamTypes(_doc, _typesFilter, GLOBAL_SETTINGS.GlobalBeamsCache, _mt, outRp, GLOBAL_STATE.GetFamilyFilter(_doc, ct, false),
                    ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));
                currentUiData.AllAvailableTypes = outRp.KeyValues;
            }
            // Receives either null or the fallback type list built above, together with the
            // connection and the frame info.
            var splitParameter = new TopAndBottomPlateSplitShortenVm(_connectionConfig, defaultFrameInfo, _eventAggregator)
                .CreateSplitParameters(isVJoin, isTJoin, currentUiData, connectionType);
            // Shown only for non-T joins, which is the opposite of the group created above;
            // together they make sure exactly one of the two is visible.
            splitParameter.IsVisible = !isTJoin;
            RuleParameters.Add(splitParameter);
            // The split parameter is added before its group, so the two always appear in that
            // order in `RuleParameters`.
            RuleParameters.Add(splitParametersGroup);
            try
            {
                // Reads the first split entry of the top plate. If `PlateSplitData` is empty,
                // `FirstOrDefault` yields null, reading `LengthenDistance` throws, and the catch
                // leaves the split group empty. The name prefix `GroupName + "Split"` must match
                // the one in `UpdateSplitParameters`.
                _splitParameters.Add(new RuleParameterExtended(_doc, splitGroupname + "rpLengthenTopBottomPlate",
                    FramingLocalizationUtils.GetString("globalCaptionLengthenTopBottomPlate"), UnitType.UT_Length,
                    _connectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance, "", true, false, GroupName)
                {
                    IsVisible = isTJoin,
                    ValidationCallback = Validator.ValidateDouble
                });
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Attaches `PropertyChangedMy` to the bridging collection, adds the group that is visible
        /// only for non-T joins, and then adds the single nogging flag to it.
        /// </summary>
        private void CreateFrameEndNoggingSettingsParameters(bool isTJoin)
        {
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                _bridgingParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy).MakeWeakSpecial(h => _splitParameters.PropertyChanged -= h));
            else
                _bridgingParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));

            // Visible for non-T joins, the opposite of the split group shown for T-joins.
            RuleParameters.Add(new RuleParameterExtended
            {
                ToolTipDescription = "Black",
                Name = "frameEndNoggingSettingsParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionBridgingParameters"),
                ValueObject = _bridgingParameters,
                IsVisible = !isTJoin
            });
            // This name has no `GroupName` prefix; `UpdateFrameEndNoggingSettingsParameters` looks
            // it up by the same literal.
            _bridgingParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleConnectNoggingToExternalFrameEndStud", Mui.Localization.GetString("globalCaptionConnectNogingToExternalWallEndStud"),
                _connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud));
        }

        /// <summary>
        /// Writes the lengthen distance back only when the split items were built for a T-join,
        /// because otherwise the lengthen item does not exist. `UpdateDoubleLength` is given the
        /// current distance as its fallback. An empty `PlateSplitData` throws here and is
        /// swallowed.
        /// </summary>
        public void UpdateSplitParameters()
        {
            try
            {
                if (_isTJoin)
                {
                    var groupname = GroupName + "Split";
                    try
                    {
                        _connectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance = _splitParameters.UpdateDoubleLength(groupname + "rpLengthenTopBottomPlate",
                            _doc, _connectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance);
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Copies the nogging flag back. The current stored value is passed as the fallback to
        /// `UpdateBoolean`.
        /// </summary>
        public void UpdateFrameEndNoggingSettingsParameters()
        {
            try
            {
                _connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = _bridgingParameters.UpdateBoolean("ruleConnectNoggingToExternalFrameEndStud", _connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Finds the "ruleSplitType" item in the split collection and parses its text as a
        /// `SplitMode` member name. It throws if the item is missing or the text names no member,
        /// and nothing here catches that.
        /// </summary>
        private SplitMode GetCurrentSplitType()
        {
            return (SplitMode) Enum.Parse(typeof(SplitMode), _splitParameters.ToList().Find(x => x.Name == "ruleSplitType").GetValueString());
        }

        /// <summary>
        /// Reads the three link-to-wall items, then the split value, inside one try. The nogging
        /// and custom join updates run after the try, so they still happen when a link-to-wall item
        /// is missing. For example, if `CreateLinkToWallRuleParameters` never ran, the first
        /// `First` throws, `LinkToWall` keeps its value, and the split update is skipped, but the
        /// other two still run.
        /// </summary>
        public void UpdateLinkToWallRuleParameters()
        {
            try
            {
                var linkToWallGroupName = GroupName + "linkToWall";
                _connectionConfig.LinkToWall = _sideStudOffsetParameters.First(x => x.Name == linkToWallGroupName + "ruleLinkToWall").GetValueBoolean();
                _connectionConfig.BuildInPlace = _sideStudOffsetParameters.First(x => x.Name == linkToWallGroupName + "ruleBuildInPlace").GetValueBoolean();
                // If the text is not a valid integer, `GetValueInteger` is given the stored count
                // to fall back on.
                _connectionConfig.NumberOfElementsInLinkOrBuild = _sideStudOffsetParameters.First(x => x.Name == linkToWallGroupName + "ruleNumberOfElementsLinkOrBuild").GetValueInteger(_connectionConfig.NumberOfElementsInLinkOrBuild);
                UpdateSplitParameters();
            }
            catch
            {
                //ignored
            }

            UpdateFrameEndNoggingSettingsParameters();
            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Picks both captions from the end type, then builds the items through the overload below.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(JoinTypeInfo jti, FrameEndType endType)
        {
            var caption = GetSideStudOffsetCaption(endType, out var sideStudOffsetSecondCaption);
            CreateSideStudOffsetRuleParameters(caption, jti, sideStudOffsetSecondCaption);
        }

        /// <summary>
        /// Applies three checks in order, and each later match overrides an earlier one. An end
        /// type that is both side-to-side and a first virtual beam ends with the end-extension
        /// captions. `_2YSDDD0XSpecial` changes only the first caption, setting it to the text used
        /// for the second end-extension caption.
        /// </summary>
        private static string GetSideStudOffsetCaption(FrameEndType endType, out string sideToSideStudOffsetSecondCaption)
        {
            sideToSideStudOffsetSecondCaption = Mui.Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            var sideStudOffsetCaption = Mui.Localization.GetString("globalCaptionSideStudOffset");
            if (endType.IsSideToSideStudOffset())
                sideStudOffsetCaption = Mui.Localization.GetString("globalCaptionSideToSideStudOffset");
            if (endType.IsFirstVirtualBeam())
            {
                sideStudOffsetCaption = Mui.Localization.GetString("globalCaptionEndExtension");
                sideToSideStudOffsetSecondCaption = Mui.Localization.GetString("globalCaptionEndExtensionSecond");
            }

            if (endType == FrameEndType._2YSDDD0XSpecial)
                sideStudOffsetCaption = Mui.Localization.GetString("globalCaptionEndExtensionSecond");
            return sideStudOffsetCaption;
        }

        /// <summary>
        /// Adds four pairs of items: an offset and a bisecting offset, each with its own
        /// recalculation flag, for both the first and the second side. Each item has its own try,
        /// so one failure does not stop the rest. Visibility is then set from the join type info,
        /// and the captions are left as given.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(string sideStudOffsetCaption, JoinTypeInfo jti, string sideToSideStudOffsetSecondCaption = "")
        {
            // An empty or whitespace second caption is replaced by the default side-to-side second
            // caption.
            if (string.IsNullOrWhiteSpace(sideToSideStudOffsetSecondCaption))
                sideToSideStudOffsetSecondCaption = Mui.Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            // The group is added only if absent, so this and `CreateLinkToWallRuleParameters` can
            // each call it in either order.
            CreateSideStudOffsetAndBuildInPlaceGroup();
            try
            {
                // A length item holding the stored offset, checked by the positive validator.
                _sideStudOffsetParameters.Add(new RuleParameterExtended(_doc, GroupName + "ruleSideStudOffset", sideStudOffsetCaption, UnitType.UT_Length,
                    _connectionConfig.SideStudOffset, "", true, false, GroupName)
                {
                    ValidationCallback = Validator.ValidateDoubleValuePossitive
                });
            }
            catch
            {
                //ignored
            }

            try
            {
                var recalculateByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateSideStudOffsetByConnectionAngle)
                };
                recalculateByConnectionAngle.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateByConnectionAngle);
            }
            catch
            {
                //ignored
            }

            try
            {
                // Uses the plain double validator, not the positive one used for the other three
                // offset lengths in this method.
                _sideStudOffsetParameters.Add(new RuleParameterExtended(_doc, GroupName + "rpSideStudOffsetBisecting", sideStudOffsetCaption, UnitType.UT_Length,
                    _connectionConfig.SideStudOffsetBisecting, "", true, false, GroupName)
                {
                    ValidationCallback = Validator.ValidateDouble
                });
            }
            catch
            {
                //ignored
            }

            try
            {
                var recalculateByBisectingAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle)
                };
                recalculateByBisectingAngle.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateByBisectingAngle);
            }
            catch
            {
                //ignored
            }

            try
            {
                // Second-side offset, labelled with the second caption, which may be the
                // end-extension text chosen in `GetSideStudOffsetCaption`.
                _sideStudOffsetParameters.Add(new RuleParameterExtended(_doc,
                    GroupName + "ruleSideStudOffsetSecond", sideToSideStudOffsetSecondCaption, UnitType.UT_Length, _connectionConfig.SideStudOffsetSecond, "",
                    true, false, GroupName)
                {
                    ValidationCallback = Validator.ValidateDoubleValuePossitive
                });
            }
            catch
            {
                //ignored
            }

            try
            {
                var recalculateSecondByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle)
                };
                recalculateSecondByConnectionAngle.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateSecondByConnectionAngle);
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.Add(new RuleParameterExtended(_doc,
                    GroupName + "ruleSideStudOffsetSecondBisecting", sideToSideStudOffsetSecondCaption, UnitType.UT_Length, _connectionConfig.SideStudOffsetSecondBisecting, "",
                    true, false, GroupName)
                {
                    ValidationCallback = Validator.ValidateDoubleValuePossitive
                });
            }
            catch
            {
                //ignored
            }

            try
            {
                // The name ends in "Second" after "BisectingAngle", unlike its connection-angle
                // sibling; `SetSideStudOffsetRuleParametersVisibility` and
                // `UpdateSideStudOffsetRuleParameters` use this exact spelling.
                var recalculateSecondByBisectingAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle)
                };
                recalculateSecondByBisectingAngle.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateSecondByBisectingAngle);
            }
            catch
            {
                //ignored
            }

            // Called with the default end type, so only visibility changes here and the captions
            // set above are kept.
            SetSideStudOffsetRuleParametersVisibility(jti);
        }

        /// <summary>
        /// Adds the side stud offset group, which shows `_sideStudOffsetParameters`, only once; it
        /// is checked by name against `RuleParameters`.
        /// </summary>
        private void CreateSideStudOffsetAndBuildInPlaceGroup()
        {
            if (RuleParameters.Any(x => x.Name == "sideStudOffsetParametersGroup") == false)
            {
                RuleParameters.Add(new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "sideStudOffsetParametersGroup",
                    Caption = Mui.Localization.GetString("globalCaptionEndConnectionParameters"),
                    ValueObject = _sideStudOffsetParameters
                });
            }
        }

        /// <summary>
        /// The first-side pair follows `IsDistance` and the second-side pair `IsDistanceSecond`;
        /// bisecting and recalculation items also need `IsVJoin`. For example, `IsDistance` true,
        /// `IsDistanceSecond` false and `IsVJoin` false leave only "ruleSideStudOffset" visible
        /// among the eight items, while the link-to-wall items keep their own visibility.
        /// </summary>
        public void SetSideStudOffsetRuleParametersVisibility(JoinTypeInfo jti, FrameEndType currentFrameEndType = FrameEndType._0Y0X0Z)
        {
            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").IsVisible = jti.IsDistance;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").IsVisible = jti.IsDistanceSecond;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").IsVisible =
                    jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").IsVisible = jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            try
            {
                _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").IsVisible = jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {
                //ignored
            }

            // `_0Y0X0Z` is the default argument and means no end type was given, so captions
            // change only when a caller passes another end type.
            if (currentFrameEndType != FrameEndType._0Y0X0Z)
            {
                try
                {
                    // The four length items are relabelled; the recalculation flags keep their
                    // captions. If any lookup fails, the remaining relabels in this block are
                    // skipped.
                    var sideStudOffsetCaption = GetSideStudOffsetCaption(currentFrameEndType, out var sscSecCaption);
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").Caption = sideStudOffsetCaption;
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").Caption = sideStudOffsetCaption;
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").Caption = sscSecCaption;
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").Caption = sscSecCaption;
                }
                catch
                {
                    //ignored
                }
            }

            try
            {
                // The group is hidden when every item in the collection is hidden, including the
                // link-to-wall items. Unlike the same check in `PropertyChangedMy`,
                // `OPEN_ALL_TREE` is not considered here.
                var currentSideStudOffsetParametersVisibility = _sideStudOffsetParameters.Any(x => x.IsVisible);
                _ruleParameters.SetVisibilityForParameter("sideStudOffsetParametersGroup", currentSideStudOffsetParametersVisibility);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Copies the eight side stud values back, each in its own try. Every length read is given
        /// the stored value as its fallback, so a missing item leaves that one value untouched.
        /// </summary>
        public void UpdateSideStudOffsetRuleParameters()
        {
            try
            {
                _connectionConfig.SideStudOffset = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").GetValueDoubleFromDoubleOfFractional(_doc,
                    UnitType.UT_Length, _connectionConfig.SideStudOffset);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.SideStudOffsetBisecting = _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").GetValueDoubleFromDoubleOfFractional(
                    _doc, UnitType.UT_Length, _connectionConfig.SideStudOffsetBisecting);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateSideStudOffsetByConnectionAngle =
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle =
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.SideStudOffsetSecond = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").GetValueDoubleFromDoubleOfFractional(_doc,
                    UnitType.UT_Length, _connectionConfig.SideStudOffsetSecond);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle =
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.SideStudOffsetSecondBisecting = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").GetValueDoubleFromDoubleOfFractional(
                    _doc, UnitType.UT_Length, _connectionConfig.SideStudOffsetSecondBisecting);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle =
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").GetValueBoolean();
            }
            catch
            {
                //ignored
            }
        }
        /// <summary>
        /// Adds three blocking items directly to `RuleParameters`, not to a nested group. Each has
        /// its own try, and the initial visibility follows the blocking flags of the join type
        /// info.
        /// </summary>
        public void CreateBlockRuleParameters(JoinTypeInfo jti, bool isLJoin = false)
        {
            try
            {
                RuleParameters.Add(new RuleParameterExtended(_doc, GroupName + "ruleBlockLength",
                    Mui.Localization.GetString("globalCaptionBlockLength"), UnitType.UT_Length,
                    _connectionConfig.BlockLength, "", true, false, GroupName)
                {
                    IsVisible = jti.IsBlockingLength
                    ,
                    ValidationCallback = Validator.ValidateDoubleValuePossitive
                });
            }
            catch
            {
                //ignored
            }


            try
            {
                RuleParameters.Add(new RuleParameterExtended(_doc, GroupName + "ruleSideBlockSpacing",
                    Mui.Localization.GetString("globalCaptionBlockSpacing"), UnitType.UT_Length,
                    _connectionConfig.BlockMaxSpacing, "", true, false, GroupName)
                {
                    IsVisible = jti.IsBlocking
                    ,
                    ValidationCallback = Validator.ValidateDoubleValuePossitive
                });
            }
            catch
            {
                //ignored
            }

            try
            {
                var blockBottomOffset = new RuleParameterExtended
                {
                    IsVisible = jti.IsBlockingOffset,
                    Group = GroupName,
                    Name = GroupName + "ruleBlockBottomOffset",
                    Caption = Mui.Localization.GetString("globalCaptionBlockBottomOffset"),
                    ValueString = Convert.ToString(_connectionConfig.BlockBottomOffset)
                };
                // For an L-join without a visible offset, the value is forced to true regardless
                // of the stored setting. For example, with `BlockBottomOffset` false, the hidden
                // item holds "True", and `UpdateBlockRuleParameters` then writes true into the
                // connection.
                if (isLJoin && !jti.IsBlockingOffset)
                {
                    blockBottomOffset.ValueString = Convert.ToString(true);
                }
                blockBottomOffset.SetDataType(typeof(bool));
                _ruleParameters.Add(blockBottomOffset);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Reapplies the same three blocking flags used at creation, for when the join type info
        /// changes after the items exist.
        /// </summary>
        public void SetBlockingRuleParametersVisibility(JoinTypeInfo jti)
        {
            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleBlockLength").IsVisible = jti.IsBlockingLength;
            }
            catch
            {
                //ignored
            }

            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleSideBlockSpacing").IsVisible = jti.IsBlocking;
            }
            catch
            {
                //ignored
            }

            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleBlockBottomOffset").IsVisible = jti.IsBlockingOffset;
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Copies the three blocking values back, each in its own try, with the stored lengths
        /// passed as fallbacks.
        /// </summary>
        public void UpdateBlockRuleParameters()
        {
            try
            {
                _connectionConfig.BlockLength = RuleParameters.First(x => x.Name == GroupName + "ruleBlockLength").GetValueDoubleFromDoubleOfFractional(
                    _doc, UnitType.UT_Length, _connectionConfig.BlockLength);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.BlockMaxSpacing = RuleParameters.First(x => x.Name == GroupName + "ruleSideBlockSpacing").GetValueDoubleFromDoubleOfFractional(_doc,
                    UnitType.UT_Length, _connectionConfig.BlockMaxSpacing);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.BlockBottomOffset = RuleParameters.First(x => x.Name == GroupName + "ruleBlockBottomOffset").GetValueBoolean();
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Adds the group first, then six items inside a single try, so a failure leaves the group
        /// with only the items added before it. The recalculation and second-offset items appear
        /// only when the caller asks for them or `OPEN_ALL_TREE` is set.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                RuleParameters.Add(new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "frameEndOffsetParametersGroup",
                    Caption = Mui.Localization.GetString("globalCaptionFrameExtensionParameters"),
                    ValueObject = _frameEndOffsetParameters
                });
                var pad = RuleParameterExtended.CreateBooleanParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset",
                    Mui.Localization.GetString("globalCaptionAddCoreThicknessToFrameHostOffset"), _connectionConfig.AddCoreThicknessToFrameHostEndOffset);
                // Requires all three conditions, including `OPEN_ALL_TREE`: a free-L end join on a
                // configuration that is not the main frame.
                pad.IsVisible = _endJoinType.IsFreeLJoin() && !_ct.IsMainFrame() && GLOBAL_SETTINGS.OPEN_ALL_TREE;
                _frameEndOffsetParameters.Add(pad);
                // Displays the stored offset with its sign flipped, and the update flips it back.
                // For example, a stored -0.5 shows as 0.5; entering 0.75 stores -0.75.
                _frameEndOffsetParameters.Add(new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffset",
                    Mui.Localization.GetString("globalCaptionFrameHostEndOffset")
                    , UnitType.UT_Length, -_connectionConfig.FrameHostEndOffset, ""
                    , true, false, GroupName)
                {
                    ValidationCallback = Validator.ValidateDouble
                });

                var recalculateByConnectionAngle = new RuleParameterExtended
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateEndOffsetByConnectionAngle)
                };
                recalculateByConnectionAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByConnectionAngle);

                _frameEndOffsetParameters.Add(new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffsetSecond",
                    Mui.Localization.GetString("globalCaptionFrameHostEndOffset")
                    , UnitType.UT_Length, -_connectionConfig.FrameHostEndOffsetSecond, ""
                    , true, false, GroupName)
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    ValidationCallback = Validator.ValidateDouble
                });

                var recalculateByBisectingAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateEndOffsetByBisectionAngle)
                };
                recalculateByBisectingAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByBisectingAngle);

                // Parsed as (splits enabled && not SingleHeader && wall) || `OPEN_ALL_TREE`, so
                // the global flag alone shows it.
                var recalculateByMainFrameStud = new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(ct, _doc) && ct != ConfigurationType.SingleHeader && GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud",
                    Caption = Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud"),
                    ValueString = Convert.ToString(_connectionConfig.RecalculateFrameEndOffsetByMainFrame)
                };
                recalculateByMainFrameStud.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByMainFrameStud);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Copies the six frame end values back, each in its own try. The core thickness item is
        /// found with `FindParameter`, and the others with `First`.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                _connectionConfig.AddCoreThicknessToFrameHostEndOffset = _frameEndOffsetParameters.FindParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                // The fallback is passed in display sign, so when it is the value returned, the
                // outer minus restores the stored offset unchanged.
                _connectionConfig.FrameHostEndOffset = -_frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffset").GetValueDoubleFromDoubleOfFractional(
                    _doc, UnitType.UT_Length, -_connectionConfig.FrameHostEndOffset);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.FrameHostEndOffsetSecond = -_frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond")
                    .GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, -_connectionConfig.FrameHostEndOffsetSecond);
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateFrameEndOffsetByMainFrame =
                    _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateEndOffsetByConnectionAngle =
                    _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean();
            }
            catch
            {
                //ignored
            }

            try
            {
                _connectionConfig.RecalculateEndOffsetByBisectionAngle =
                    _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean();
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Reacts to changes of rule parameters. It keeps link-to-wall and build-in-place from both
        /// being true, switches between the custom join page and the other pages when a join type
        /// selector changes, and recomputes the side stud group visibility. Senders that are not
        /// rule parameters are ignored.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var linkToWallGroupName = GroupName + "linkToWall";
                if (sender is RuleParameterExtended rp)
                {
                    // Matched with `StartsWith` on the full prefixed name, so any name that begins
                    // with this text is treated as the link-to-wall flag.
                    if (rp.Name.StartsWith(linkToWallGroupName + "ruleLinkToWall"))
                    {
                        // Turning one flag on clears the other. If setting `ValueString` raises
                        // this handler again, the new false value fails the check and the chain
                        // stops.
                        if (rp.GetValueBoolean())
                        {
                            var b = _sideStudOffsetParameters.First(x => x.Name == linkToWallGroupName + "ruleBuildInPlace");
                            if (b.GetValueBoolean()) b.ValueString = false.ToString();
                        }
                    }

                    if (rp.Name.StartsWith(linkToWallGroupName + "ruleBuildInPlace"))
                    {
                        if (rp.GetValueBoolean())
                        {
                            var b = _sideStudOffsetParameters.First(x => x.Name == linkToWallGroupName + "ruleLinkToWall");
                            if (b.GetValueBoolean()) b.ValueString = false.ToString();
                        }
                    }

                    try
                    {
                        // These four names are the join type selectors; `IsCustomJoin` over the
                        // collection checks the same list.
                        if (rp.Name == "FreeEndType" || rp.Name == "ruleLeftWallEndType" || rp.Name == "ruleTJoinType" || rp.Name == "ruleVJoinType")
                        {
                            var isCustomJoin = IsCustomJoin(rp);
                            // A custom join shows its own page and hides the non-rotatable and
                            // common type pages. Material items are hidden in every case.
                            RuleParameters.SetVisibilityForParameter("customJoinRuleParameter", isCustomJoin);
                            RuleParameters.SetVisibilityForParametersStartingWith("LNonRotatableType", !isCustomJoin);
                            RuleParameters.SetVisibilityForParametersStartingWith("CommonTypeInfoBase", !isCustomJoin);
                            RuleParameters.SetVisibilityForParametersContaining("ruleMaterial", false);
                            // The V-join flag is true only when the V-join selector itself
                            // changed, so a change from any other selector hides all three
                            // link-to-wall items.
                            SetLinkToWallVisibility(isCustomJoin, rp.Name == "ruleVJoinType");
                        }
                    }
                    catch
                    {
                        //ignored
                    }



                    try
                    {
                        // Skips events raised by the group itself, so changing the group's
                        // visibility here does not trigger the check again.
                        if (rp.Name != "sideStudOffsetParametersGroup")
                        {
                            var sideStudOffsetParameters = _ruleParameters.FindParameter("sideStudOffsetParametersGroup");
                            if (sideStudOffsetParameters != null)
                            {
                                // Unlike `SetSideStudOffsetRuleParametersVisibility`, this keeps
                                // the group visible under `OPEN_ALL_TREE` even when all its items
                                // are hidden.
                                var currentSideStudOffsetParametersVisibility = _sideStudOffsetParameters.Any(x => x.IsVisible) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                                sideStudOffsetParameters.IsVisible = currentSideStudOffsetParametersVisibility;
                            }
                        }
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
            catch 
            {
                // ignored
            }
        }

        /// <summary>
        /// Parses the selector text as an enum member name, then asks whether that member is a
        /// custom join. A leading "F" makes every "F" in the text become "_", so "F1F" is parsed as
        /// "_1_". The T-join selector uses `TJoinType`; every other name uses `FrameEndType`. A
        /// parse failure, or null text, returns false.
        /// </summary>
        private static bool IsCustomJoin(RuleParameterExtended rp)
        {
            try
            {
                var nwet = rp.GetValueString();
                if (nwet.StartsWith("F"))
                    nwet = nwet.Replace("F", "_");
                if (rp.Name == "ruleTJoinType")
                {
                    var wet = (TJoinType)Enum.Parse(typeof(TJoinType), nwet);
                    return wet.IsCustomJoin();
                }

                var frameEndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), nwet);
                return frameEndType.IsCustomJoin();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the four selector names in order and decides only from the first one found, even
        /// if later ones exist. If none is found, or an exception occurs, the result is false.
        /// </summary>
        private static bool IsCustomJoin(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                List<string> parametersToCheck = new List<string>()
                {
                    "FreeEndType",
                    "ruleLeftWallEndType",
                    "ruleTJoinType",
                    "ruleVJoinType"
                };
                foreach (string s in parametersToCheck)
                {
                    var rp = ruleParameters.FindParameter(s);
                    if (rp != null)
                    {
                        return IsCustomJoin(rp);
                    }
                }
            }
            catch
            {
                //ignored
            }

            return false;
        }

        /// <summary>
        /// `SplitMode.Shorten` gets the shorten label; every other mode gets the split label.
        /// </summary>
        private string GetSplitAtStudCaption(SplitMode splitType)
        {
            return splitType == SplitMode.Shorten ? FramingLocalizationUtils.GetString("labelShortenAtStud") : FramingLocalizationUtils.GetString("labelSplitAtStud");
        }

        /// <summary>
        /// A null parameter is ignored; otherwise `ReadOnly` is set to the inverse of the enabled
        /// flag.
        /// </summary>
        private void SetEnabled(RuleParameterExtended rp, bool isEnabled)
        {
            if (rp != null)
            {
                rp.ReadOnly = !isEnabled;
            }
        }

        /// <summary>
        /// All the pages of a frame end join in their order: link to wall, side stud offsets,
        /// blocking, end offsets and the custom join, for the connection given.
        /// </summary>
        protected void CreateFrameEndRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase connectionConfig,
            WallJoinType endJoinType, DefaultFrameInfo defaultFrameInfo, JoinTypeInfo jti, bool isInstanceConfiguration, bool isVJoin = false, bool isTJoin = false, bool isLJoin = false)
        {
            // The material type comes from the global state, not from a caller argument.
            Init(doc, beamCache, ct, connectionConfig, GLOBAL_STATE.GetCurrentStructuralMaterialType(), endJoinType, isInstanceConfiguration);
            CreateLinkToWallRuleParameters(defaultFrameInfo, isVJoin, isTJoin);
            // Captions follow the connection's own join type, not a type supplied by the caller.
            CreateSideStudOffsetRuleParameters(jti, connectionConfig.ConnectionJoinType);
            CreateBlockRuleParameters(jti, isLJoin);
            // Called with the default false, so the recalculation and second-offset items stay
            // hidden unless `OPEN_ALL_TREE` is set.
            CreateFrameEndOffsetRuleParameters();
            CreateCustomJoinRuleParameters();
        }

        /// <summary>Writes every page of the join back to its connection.</summary>
        protected void UpdateFrameEndRuleParameters()
        {
            // Link-to-wall is updated last because that method also writes back the split, nogging
            // and custom join values.
            UpdateSideStudOffsetRuleParameters();
            UpdateBlockRuleParameters();
            UpdateFrameEndOffsetRuleParameters();
            UpdateLinkToWallRuleParameters();
        }

        /// <summary>
        /// Sets the custom join identity on both the UI data and the definition, fills a combo box
        /// with family symbols and shares it with the connection, and loads a default configuration
        /// when the definition has no name. It then prepares each item for the document and the UI,
        /// builds the preview, and adds the parameter named "customJoinRuleParameter" pointing at
        /// the connection's custom connection.
        /// </summary>
        public void CreateCustomJoinRuleParameters()
        {
            var customJoinRuleParameter = new RuleParameterExtended();
            _connectionConfig.CustomConnection.UiData.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);
            _connectionConfig.CustomConnection.Definition.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);
            customJoinRuleParameter.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
            // Fills the combo box of a temporary parameter; only that combo box is kept
            // afterwards, and a new parameter is created further down.
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(_doc, _typesFilter, GlobalBeams, _mt, customJoinRuleParameter,
                GLOBAL_STATE.GetFamilyFilter(_doc, ct, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));
            _connectionConfig.CustomConnection.ComboBoxRevitVMDataContext = customJoinRuleParameter.ComboBoxRevitVMDataContext;
            // A blank configuration name means no configuration is loaded, so the default for this
            // identity is converted into the definition, or an empty one if no default exists.
            if (string.IsNullOrWhiteSpace(_connectionConfig.CustomConnection.Definition.ConfigurationName))
            {
                _connectionConfig.CustomConnection.Definition =
                    CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                        CustomJoinVmRepository.GetDefaultConfigThenEmpty(new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct)),
                        _connectionConfig.CustomConnection.Definition);
            }

            // Equivalent to `_isInstanceConfiguration || Items.Count > 0`. For example, a
            // non-instance configuration with zero items gets no placeholder, while an instance
            // configuration always gets one.
            if (_isInstanceConfiguration || (!_isInstanceConfiguration && _connectionConfig.CustomConnection.Definition.Items.Count > 0))
            {
                var c = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(_connectionConfig.CustomConnection.Definition, _connectionConfig.CustomConnection.Definition,
                    _connectionConfig.CustomConnection);
                // The placeholder is marked by GUID "-1" and is valid, and inserting it at index 0
                // puts it first in the list of available configurations.
                c.ConfigurationName = Mui.Localization.GetString("listItemSelect", "-- Select --");
                c.GUID = "-1";
                c.IsConfigurationTypesValid = true;
                _connectionConfig.CustomConnection.UiData.AllAvailableConfigurations.Insert(0, c);
            }


            // Every item receives the document; nested type definitions receive it only where they
            // exist, so null definitions are skipped.
            _connectionConfig.CustomConnection.Definition.Items.ForEachExt(x => { x.TypeDefinition._doc = _doc; });
            _connectionConfig.CustomConnection.Definition.Items.Where(x => x.JoinItemDefinition?.TypeDefinition != null)
                .ForEachExt(x => { x.JoinItemDefinition.TypeDefinition._doc = _doc; });
            _connectionConfig.CustomConnection.Definition.Items.ForEachExt(x =>
            {
                // Each item gets its own combo box view model, built over the shared list of
                // family symbols and the item's `TypeUID`.
                x.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(_connectionConfig.CustomConnection.ComboBoxRevitVMDataContext.Items, x.TypeDefinition.TypeUID);
            });
            // The preview is built from each item's join item definition, taken in item order.
            _connectionConfig.CustomConnection.UiData.PreviewData = new CustomJoinVm
            {
                Items =
                new ObservableCollectionEx<ItemInJoinVm>(_connectionConfig.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition))
            };
            // When the definition's configuration list changes, the UI data raises a change for
            // `AllAvailableConfigurations`; the callback is wrapped in a `WeakAction`.
            _connectionConfig.CustomConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction((() =>
            {
                _connectionConfig.CustomConnection.UiData.OnPropertyChanged(nameof(CustomConnectionBaseUiData.AllAvailableConfigurations));
            }));
            _connectionConfig.CustomConnection.Definition._eventAggregator = _eventAggregator;
            // A fresh parameter replaces the temporary one that was used only to fill the combo
            // box.
            customJoinRuleParameter = new RuleParameterExtended();
            customJoinRuleParameter.Name = "customJoinRuleParameter";
            customJoinRuleParameter.ValueObject = _connectionConfig.CustomConnection;
            RuleParameters.Add(customJoinRuleParameter);
        }

        /// <summary>
        /// Refreshes the type info of each custom join item and of its nested type definition from
        /// the document. `DepthByLayer` of the join item is copied into
        /// `IsDepthDefinedByExternalSources` on both. One try covers the whole loop, so an
        /// exception stops the remaining items.
        /// </summary>
        private void UpdateCustomJoinParameters()
        {
            try
            {
                foreach (var cjitwt in _connectionConfig.CustomConnection.Definition.Items)
                {
                    cjitwt.TypeDefinition.UpdateTypeInfo(_doc, false);
                    // Items without a join item definition keep their current external-depth flag.
                    if (cjitwt.JoinItemDefinition != null)
                        cjitwt.TypeDefinition.IsDepthDefinedByExternalSources = cjitwt.JoinItemDefinition.DepthByLayer;
                    if (cjitwt.JoinItemDefinition?.TypeDefinition != null)
                    {
                        cjitwt.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(_doc, false);
                        cjitwt.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = cjitwt.JoinItemDefinition.DepthByLayer;
                    }
                }
            }
            catch
            {
                //ignored
            }
        }
    }
}
