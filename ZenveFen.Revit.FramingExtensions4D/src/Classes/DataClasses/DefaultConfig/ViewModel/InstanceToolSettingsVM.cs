/*
 * Presents a ToolSettings object as a tree of RuleParameterExtended entries for an editing UI,
 * then writes the edited values back into it. CreateRuleParameters builds a header entry, a set of
 * group entries whose ValueObject is a child collection, and leaf entries seeded from
 * ToolSettings. It also puts every entry into one flat list that all lookups by Name use.
 * PropertyChangedMy reacts to edits from that list to keep linked entries consistent, then
 * forwards each event to PropertyChangedHandler. UpdateFromRuleParameters must run after
 * CreateRuleParameters; it reads each entry back by the same Name and keeps the stored value when
 * an entry cannot be found or read.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Keeps no settings of its own apart from display and visibility members; every framing value
    /// lives in _base and travels through RuleParameterExtended entries. The expected order is:
    /// construct with a ToolSettings and configuration type, call CreateRuleParameters with a
    /// document, bind RuleParameters, and later call UpdateFromRuleParameters with a document to
    /// copy the edits back.
    /// </summary>
    public class InstanceToolSettingsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        // ToolSettings info
        ToolSettings _base;

        /// <summary>
        /// Read only for siding checks. It hides the wood formula switch during creation and adds
        /// that switch and its group to the entries ShowHideSettings toggles.
        /// </summary>
        readonly ConfigurationType _ct;

        // Rule Parameters
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// Group entries in the order they are shown. The header entry wraps this collection, and
        /// it replaces _ruleParameters as the root when isInstanceSettings is true.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _instanceRuleParameters;
        /// <summary>
        /// Flat list of every leaf plus the header and all group entries. Writing back, visibility
        /// changes and change handling all look entries up by Name here, so a leaf that appears in
        /// a group but is never added to this list cannot be written back.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _allParameters;

        /// <summary>
        /// A public delegate field, excluded from XML serialization. PropertyChangedMy calls it
        /// after applying its own rules to a change from a RuleParameterExtended sender, so a
        /// listener assigns it rather than subscribing to an event.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Assigning a different Base after CreateRuleParameters does not rebuild the entries.
        /// UpdateFromRuleParameters would then write the existing entries' values into the newly
        /// assigned object.
        /// </summary>
        public ToolSettings Base { get => _base; set => _base = value; }
        /// <summary>
        /// The root collection to bind. It stays null until CreateRuleParameters runs. After that
        /// it is either a one-item list holding the header or, for instance settings, the group
        /// list itself.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        // Constructor
        public InstanceToolSettingsVM(ToolSettings toolSettings, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct)
        {
            _base = toolSettings;
            _ct = ct;

            // The flag is cleared on the passed settings object as soon as this view model is
            // constructed, even if CreateRuleParameters is never called.
            _base.UpdateBeforeModify = false;
        }

        #region HELPER METHODS

        // Create elements for TypeParametersStudsBetweenOpenings
        void CreateTypeParametersStudBetweenOpenings(
            ObservableCollectionEx<RuleParameterExtended> typeParametersStudsBetweenOpenings)
        {
            // StudsBetweenOpeningOptions fills the given collection with its own entries. This has
            // to come before the copy below, because the copy only sees what the collection holds
            // at that moment.
            _base.StudsBetweenOpeningOptions.CreateRuleParameters(
               typeParametersStudsBetweenOpenings);

            // The copy makes these entries findable by Name in the flat list.
            // UpdateTypeParametersStudsBetweenOpenings depends on that, since it reads them back
            // from that list rather than from the group.
            AddToAllParameters(
                typeParametersStudsBetweenOpenings);
        }

        /// <summary>
        /// Appends each entry without checking for an existing Name, so calling it twice with the
        /// same collection adds duplicates. It also needs _allParameters to be allocated already,
        /// which is only true once CreateRuleParameters has started.
        /// </summary>
        void AddToAllParameters(ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            foreach (var r in parameters)
            {
                _allParameters.Add(r);
            }
        }
        /// <summary>
        /// StudsBetweenOpeningOptions reads its own values back from the whole flat list. This only
        /// works because CreateTypeParametersStudBetweenOpenings copied those entries there during
        /// creation.
        /// </summary>
        void UpdateTypeParametersStudsBetweenOpenings()
        {
            _base.StudsBetweenOpeningOptions.UpdateFromRuleParameters(_allParameters);
        }

        #endregion

        #region CREATE RULE PARAMETERS

        /// <summary>
        /// Each call rebuilds all three collections from scratch, so entries bound earlier are
        /// replaced rather than refreshed. The whole build sits in a try with an empty catch. An
        /// exception therefore leaves the tree partly filled, and the visibility pass and formula
        /// sync after the catch still run on whatever was added.
        /// </summary>
        public void CreateRuleParameters(Autodesk.Revit.DB.Document doc, StructuralMaterialType mt, bool isInstanceSettings = false)
        {
            try
            {
                // Create new RuleParameters, InstanceRuleParameters and all parameters, that save the values to the _base
                _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                _instanceRuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

                // With weak events on, PropertyChangedMy is wrapped by
                // EventHandlerUtils.MakeWeakSpecial together with a lambda that removes the
                // wrapper from that collection's PropertyChanged. Otherwise the handler is
                // attached to each of the three collections directly. Either way, a change raised
                // by any of them reaches PropertyChangedMy.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS == true)
                {
                    _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                        h => _ruleParameters.PropertyChanged -= h));

                    _instanceRuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                        h => _instanceRuleParameters.PropertyChanged -= h));

                    _allParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                        h => _allParameters.PropertyChanged -= h));
                }
                else
                {
                    _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
                    _instanceRuleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
                    _allParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));

                }

                // Create new container for stud between openings inside InstanceGroup
                var typeParametersStudBetweenOpenings = new ObservableCollectionEx<RuleParameterExtended>();

                // Add InstanceGroup     
                RuleParameterExtended ipsRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Name = "_typeParametersStudBetweenOpeningsGroup_Rule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsGroupbox"),
                    ValueObject = typeParametersStudBetweenOpenings
                };

                // The stud-between-openings group is added first, so it heads the group list. Its
                // child collection is still empty here and is filled by the next call; that works
                // because the entry holds the collection object itself, not a snapshot of it.
                _instanceRuleParameters.Add(ipsRule);

                // Create all rule parameters for stud between openings
                CreateTypeParametersStudBetweenOpenings(typeParametersStudBetweenOpenings);

                // Instance Settings header
                RuleParameterExtended instanceParametersRule = new RuleParameterExtended()
                {
                    Name = "instancearameters_Rule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionParametersDependOnConfigurationName"),
                    ValueObject = _instanceRuleParameters
                };

                // Instance allign group
                ObservableCollectionEx<RuleParameterExtended> allignParameters = new ObservableCollectionEx<RuleParameterExtended>();
                // Groups without a caption use ToolTipDescription "Black", and captioned groups
                // such as the opening-size group use "Green". Leaf entries further down use
                // template-style names such as "BooleanDataTemplateGreen". Because the value is
                // set per entry, a new group or leaf must set its own.
                RuleParameterExtended allignGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "instanceAllignGroup_Rule",
                    Caption = "",
                    ValueObject = allignParameters
                };

                // Instance Frame op minimal framable sizes
                ObservableCollectionEx<RuleParameterExtended> minimalOpeningSizesParameters = new ObservableCollectionEx<RuleParameterExtended>();
                // This group's child collection is filled later by
                // CreateMinimumFrameableOpeningSizes, which also copies those children into the
                // flat list.
                RuleParameterExtended minimalOpeningSizesGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Name = "instanceMinimalFramableOpeningSizesGroup",
                    Caption = FramingLocalizationUtils.GetString("labelFrameOpeningsMinimalSizesGroupbox"),
                    ValueObject = minimalOpeningSizesParameters
                };

                // Instance New framing algorithm
                ObservableCollectionEx<RuleParameterExtended> newAlgorithmParameters = new ObservableCollectionEx<RuleParameterExtended>();
                // The group is visible only for the wood tool. ShowHideSettings can change that
                // later for the steel tool or a siding configuration, because it finds this entry
                // by Name through the flat list.
                RuleParameterExtended newAlgorithmGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Name = "instanceNewAlgorithmFamingGroup",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionNewAlgorithmGroupbox"),
                    ValueObject = newAlgorithmParameters,
                    IsVisible = GLOBAL_STATE.IsWoodTool()
                };

                // This group holds a single entry, the Z justification choice. It is filled after
                // the new-algorithm entries.
                ObservableCollectionEx<RuleParameterExtended> zJustificationParameters = new ObservableCollectionEx<RuleParameterExtended>();
                RuleParameterExtended zJustificationGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Name = "instanceZJustificationGroup",
                    Caption = "",
                    ValueObject = zJustificationParameters
                };

                // The second align group collects the cripple and trimmer cut lengths, the
                // delete-if-shorter switches and the log-end cut option.
                ObservableCollectionEx<RuleParameterExtended> allignSecondParameters = new ObservableCollectionEx<RuleParameterExtended>();
                RuleParameterExtended allignSecondGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "instanceAllignGroupSecond_Rule",
                    Caption = "",
                    ValueObject = allignSecondParameters
                };

                // The third align group collects the numbering switches, the plate, nogging and
                // stud minimums, the siding widths and the timber length limits.
                ObservableCollectionEx<RuleParameterExtended> allignThirdParameters = new ObservableCollectionEx<RuleParameterExtended>();

                RuleParameterExtended allignThirdGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "instanceAllignGroupThird_Rule",
                    Caption = "",
                    ValueObject = allignThirdParameters
                };

                // Its two nogging-to-plate entries are added straight into this collection and
                // reach the flat list only through one AddRange, after both exist.
                ObservableCollectionEx<RuleParameterExtended> noggingLimits = new ObservableCollectionEx<RuleParameterExtended>();
                RuleParameterExtended noggingLimitsRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "instanceNoggingLimitGroup",
                    Caption = "",
                    ValueObject = noggingLimits
                };


                #region ToolSettings


                // Auto Reculculate First Last Stud Spacing                
                RuleParameterExtended recalculateFirstLastSpacingRule = new RuleParameterExtended()
                {
                    Name = "AutoRecalculateFirstLastStudSpacingRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionAutoRecalculateFirstLastStudSpacing"),
                    ValueString = Convert.ToString(_base.RecalculateFirstLastStudSpacing.Value),
                };
                // ValueString holds the text from Convert.ToString, so true is stored as "True",
                // and the bool data type is set afterwards. The .Value read on the nullable
                // setting throws when it has no value; the outer catch would then end the build
                // here, leaving every later group empty.
                recalculateFirstLastSpacingRule.SetDataType(typeof(bool));
                _allParameters.Add(recalculateFirstLastSpacingRule);
                // Each leaf goes into two places: the flat list, for lookup by Name when writing
                // back, and a group collection, for display. Dropping either Add breaks write-back
                // or display for that entry.
                allignParameters.Add(recalculateFirstLastSpacingRule);



                // Allign with main frame                                
                RuleParameterExtended allignWithMainFrameRule = new RuleParameterExtended()
                {
                    IsVisible = true,
                    Name = "allignWithMainFrameRule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionAllignWithMainFrame"),
                    ValueString = Convert.ToString(_base.AllignWithMainFrame),
                };
                // AllignWithMainFrame is read without .Value, so unlike its neighbours above and
                // below it cannot stop the build with that exception.
                allignWithMainFrameRule.SetDataType(typeof(bool));
                _allParameters.Add(allignWithMainFrameRule);
                allignParameters.Add(allignWithMainFrameRule);

                // First and Last Cripple Stud Spacing Recalculation                
                RuleParameterExtended autoAllignCripplesWithStudsRule = new RuleParameterExtended()
                {
                    Name = "AutoAllignCripplesWithStudsRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithStuds"),
                    ValueString = Convert.ToString(_base.AutoAllignCripplesWithStuds.Value)
                };
                autoAllignCripplesWithStudsRule.SetDataType(typeof(bool));
                _allParameters.Add(autoAllignCripplesWithStudsRule);
                allignParameters.Add(autoAllignCripplesWithStudsRule);

                // First and Last Cripple Stud Spacing Recalculation                
                RuleParameterExtended autoAllignCriplesWithNearestLeftStudRule = new RuleParameterExtended()
                {
                    Name = "AutoAllignCripplesWithNearestStudsRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithNearestStud"),
                    ValueString = Convert.ToString(_base.AutoAllignCriplesWithNearestLeftStud),
                };
                // This entry and AutoAllignCripplesWithStudsRule exclude each other.
                // PropertyChangedMy clears one whenever the other is switched on.
                autoAllignCriplesWithNearestLeftStudRule.SetDataType(typeof(bool));
                _allParameters.Add(autoAllignCriplesWithNearestLeftStudRule);
                allignParameters.Add(autoAllignCriplesWithNearestLeftStudRule);

                // Allow First Last Spacing bigger then studspacing                
                RuleParameterExtended allowFirstLastSpacingBiggerThenStudSpacingRule = new RuleParameterExtended()
                {
                    Name = "AllowFirstLastSpacingBiggerThenStudSpacing",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing"),
                    ValueString = Convert.ToString(_base.AllowFirstLastSpacingBiggerThenStudSpacing),
                };
                allowFirstLastSpacingBiggerThenStudSpacingRule.SetDataType(typeof(bool));
                _allParameters.Add(allowFirstLastSpacingBiggerThenStudSpacingRule);
                allignParameters.Add(allowFirstLastSpacingBiggerThenStudSpacingRule);

                // Allow elements to hide ElementIntersectsBoundingBox resolve mode                
                RuleParameterExtended elIntersectsBboxResolveTypeRule = new RuleParameterExtended()
                {
                    Name = "elIntersectsBboxResolveType",
                    Caption = FramingLocalizationUtils.GetString("globalMessageElIntersectsBoxResolveType"),
                };
                // Only members that ElementIntersectsBoundingBoxResolveTypeUtils accepts for stud
                // deletion become choices. Any other member is skipped and never offered.
                foreach (ElementIntersectsBoundingBoxResolveType em in Enum.GetValues(
                        typeof(ElementIntersectsBoundingBoxResolveType)))
                {
                    // Show only some options.
                    if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedEnumForDeleteStud(em) == false)
                    {
                        continue;
                    }

                    // The key is the enum member name, and UpdateFromRuleParameters later passes
                    // that name to Enum.Parse. The second argument is the member's description.
                    elIntersectsBboxResolveTypeRule.AddKeyValue(
                        Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), em),
                        em.GetDescription()); // Value in Revit
                }

                // ValueString takes the stored value's member name directly; it is not checked
                // against the keys added above.
                elIntersectsBboxResolveTypeRule.ValueString = Enum.GetName(
                    typeof(ElementIntersectsBoundingBoxResolveType),
                    _base.ElementIntersectsBboxResolveType);

                elIntersectsBboxResolveTypeRule.
                    SetDataType(typeof(string));
                _allParameters.Add(elIntersectsBboxResolveTypeRule);
                allignParameters.Add(elIntersectsBboxResolveTypeRule);

                // Lenghten L Shorten T                             
                RuleParameterExtended vJoinPanelsLengthenLShorthenF = new RuleParameterExtended()
                {
                    IsVisible = false,
                    Name = "makeVJoinPanelsLengthenLShortherFreeRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionMakeVJoinPanelsLengthenLShortherFree"),
                    ValueString = Convert.ToString(_base.VJoinPanelsLengthenLShorthenF),
                };
                // Hidden entries are still built and added to the flat list.
                // UpdateFromRuleParameters therefore reads them back like any other entry,
                // returning whatever value they were created with unless some code changes them.
                vJoinPanelsLengthenLShorthenF.SetDataType(typeof(bool));
                _allParameters.Add(vJoinPanelsLengthenLShorthenF);
                allignParameters.Add(vJoinPanelsLengthenLShorthenF);

                // Joins are to own location point                                
                RuleParameterExtended joinsAreToOwnLocationPoint = new RuleParameterExtended()
                {
                    IsVisible = false,
                    Name = "joinsAreToOwnLocationPoint",
                    Caption = Ac.Mui.Localization.GetString("globalJoinsAreToOwnLocationPoint"),
                    ValueString = Convert.ToString(_base.JoinsAreToOwnLocationPoint),
                };
                joinsAreToOwnLocationPoint.SetDataType(typeof(bool));
                _allParameters.Add(joinsAreToOwnLocationPoint);
                allignParameters.Add(joinsAreToOwnLocationPoint);

                // Allign group
                _instanceRuleParameters.Add(allignGroupRule);

                // The remaining groups are attached here, before most of their children exist. The
                // order of these Adds is their order in the group list, and the cut, other, misc
                // and sloped-plate groups are appended after them further down.
                _instanceRuleParameters.Add(minimalOpeningSizesGroupRule);

                _instanceRuleParameters.Add(newAlgorithmGroupRule);

                _instanceRuleParameters.Add(zJustificationGroupRule);

                _instanceRuleParameters.Add(allignSecondGroupRule);

                _instanceRuleParameters.Add(allignThirdGroupRule);

                _instanceRuleParameters.Add(noggingLimitsRule);

                // Connect long nogging to internal openings element regardless of multi section stud
                RuleParameterExtended connectLongNoggingToInternalOpeningElement = new RuleParameterExtended()
                {
                    Name = "ruleConnectLongNoggingToInternalOpeningElement",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionConnectLongNoggingToInternalOpeningElement"),
                    ValueString = Convert.ToString(_base.ConnectLongNoggingToInternalOpeningElement)
                };
                // These connect and select entries still land in the first align group even though
                // that group was attached earlier, because the group shares this collection
                // object.
                connectLongNoggingToInternalOpeningElement.SetDataType(typeof(bool));
                _allParameters.Add(connectLongNoggingToInternalOpeningElement);
                allignParameters.Add(connectLongNoggingToInternalOpeningElement);

                // Connect headers to internal kings
                RuleParameterExtended connectHeadersToIneralKingStudRule = new RuleParameterExtended()
                {
                    Name = "ruleConnectHeadersToInternalKingStuds",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionConnectHeadersToInternalKings"),
                    ValueString = Convert.ToString(_base.ConnectHeadersToInternalKingStuds)
                };
                connectHeadersToIneralKingStudRule.SetDataType(typeof(bool));
                _allParameters.Add(connectHeadersToIneralKingStudRule);
                allignParameters.Add(connectHeadersToIneralKingStudRule);

                // Connect top support headers to internal kings
                RuleParameterExtended connectTopSupportHeadersToIneralKingStudRule = new RuleParameterExtended()
                {
                    Name = "ruleConnectTopSupportHeadersToInternalKingStuds",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionConnectTopSupportHeadersToInternalKings"),
                    ValueString = Convert.ToString(_base.ConnectTopSupportHeadersToInternalKingStuds)
                };
                connectTopSupportHeadersToIneralKingStudRule.SetDataType(typeof(bool));
                _allParameters.Add(connectTopSupportHeadersToIneralKingStudRule);
                allignParameters.Add(connectTopSupportHeadersToIneralKingStudRule);

                // The key is nameof(_base.SeparateJoinedOpeningsFmModules), which is just
                // "SeparateJoinedOpeningsFmModules". UpdateFromRuleParameters uses
                // nameof(ToolSettings.SeparateJoinedOpeningsFmModules), which produces the same
                // string, so the two match.
                var separateJoinedOpeningsFmModules = RuleParameterExtended.CreateBooleanParameter(
                                    nameof(_base.SeparateJoinedOpeningsFmModules),
                                    FramingLocalizationUtils.GetString("labelSeparateJoinedOpeningPreassemblies"),
                                    _base.SeparateJoinedOpeningsFmModules);

                _allParameters.Add(separateJoinedOpeningsFmModules);
                allignParameters.Add(separateJoinedOpeningsFmModules);

                // SelectTopSupportConfigurationByCombinedJoinedOpeningWidth
                var selectTopSupportConfigurationByCombinedJoinedOpeningWidth = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth),
                    Ac.Mui.Localization.GetString("globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth"),
                    _base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth);

                _allParameters.Add(selectTopSupportConfigurationByCombinedJoinedOpeningWidth);
                allignParameters.Add(selectTopSupportConfigurationByCombinedJoinedOpeningWidth);

                // SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth
                var selectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth),
                    Ac.Mui.Localization.GetString("globalLabelSelectKingTrimmerConfigurationByCombinedJoinedOpeningWidth"),
                    _base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);

                _allParameters.Add(selectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);
                allignParameters.Add(selectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);

                // SelectHeaderConfigurationByCombinedJoinedOpeningWidth
                var selectHeaderConfigurationByCombinedJoinedOpeningWidth = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.SelectHeaderConfigurationByCombinedJoinedOpeningWidth),
                    Ac.Mui.Localization.GetString("globalLabelSelectHeaderConfigurationByCombinedJoinedOpeningWidth"),
                    _base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth);

                _allParameters.Add(selectHeaderConfigurationByCombinedJoinedOpeningWidth);
                allignParameters.Add(selectHeaderConfigurationByCombinedJoinedOpeningWidth);

                // AllowBraceAnOpeningIntersection
                var allowBraceAnOpeningIntersection = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.AllowBraceAnOpeningIntersection),
                    Ac.Mui.Localization.GetString("labelAllowBraceAnOpeningIntersection"),
                    _base.AllowBraceAnOpeningIntersection);
                _allParameters.Add(allowBraceAnOpeningIntersection);
                allignParameters.Add(allowBraceAnOpeningIntersection);

                // TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound
                var turnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound),
                    FramingLocalizationUtils.GetString("globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound"),
                    _base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);

                // The entry starts hidden. ShowHideSettings finds it by the same nameof string and
                // applies its visibility toggle to it.
                turnOnRidgesWhenTopBottomPlatesCutOutOpeningFound.IsVisible = false;
                turnOnRidgesWhenTopBottomPlatesCutOutOpeningFound.ToolTipDescription = "BooleanDataTemplateGreen";
                _allParameters.Add(turnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);
                allignParameters.Add(turnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);

                // Minimum frameable opening sizes
                CreateMinimumFrameableOpeningSizes(minimalOpeningSizesParameters, doc);

                // New framing algorithm enabled                                
                RuleParameterExtended enableFormulasForWoodRule = RuleParameterExtended.CreateBooleanParameter("enableFormulasForWood",
                FramingLocalizationUtils.GetString("globalCaptionNewFramingAlgorithm"),
                _base.EnableFormulasForWoodElements,
                true);
                // The switch is hidden for siding configurations. ShowHideSettings can still set
                // it visible again for siding through its toggle.
                enableFormulasForWoodRule.IsVisible = !ConfigurationTypeUtils.IsSidingConfiguration(_ct);
                _allParameters.Add(enableFormulasForWoodRule);
                newAlgorithmParameters.Add(enableFormulasForWoodRule);

                // FrameLayersByCurrentLayerProfile
                var frameLayersByCurrentLayerProfileRule = RuleParameterExtended.CreateBooleanParameter("frameLayersByCurrentLayerProfile",
                   FramingLocalizationUtils.GetString("labelFrameLayersByCurrentLayerProfile"),
                   _base.FrameLayersByCurrentLayerProfile);
                // Shown only for floor or roof tools. Its value also decides whether
                // RotatePlateByHostFace can be edited, both here and whenever it changes later.
                frameLayersByCurrentLayerProfileRule.IsVisible = GLOBAL_STATE.IsFloorRoof();
                newAlgorithmParameters.Add(frameLayersByCurrentLayerProfileRule);
                _allParameters.Add(frameLayersByCurrentLayerProfileRule);

                // RotatePlateByHostFace
                var rotatePlateByHostFace = RuleParameterExtended.CreateEnumParameter<TopBottomPlateOnFacePlaneRotation>(
                    "RotatePlateByHostFace",
                    FramingLocalizationUtils.GetString("labelRotatePlateByHostFace"),
                    _base.RotatePlateByHostFace,
                    isVisible: GLOBAL_STATE.IsFloorRoof(),
                    isReadOnly: !_base.FrameLayersByCurrentLayerProfile
                    );
                rotatePlateByHostFace.ToolTipDescription = "EnumDataTemplateHalfWidth";

                newAlgorithmParameters.Add(rotatePlateByHostFace);

                _allParameters.Add(rotatePlateByHostFace);

                // UseAdditionalFormulasRoof
                var useAdditionalFormulasRoof = RuleParameterExtended.CreateBooleanParameter("UseAdditionalFormulasRoof",
                "Use Additional Formulas",
                 _base.UseAdditionalFormulasRoof);
                // The entry is read-only and starts hidden. For roof tools ShowHideSettings
                // includes it in its visibility toggle, but it remains read-only either way.
                useAdditionalFormulasRoof.IsVisible = false;
                useAdditionalFormulasRoof.ReadOnly = true;
                newAlgorithmParameters.Add(useAdditionalFormulasRoof);
                _allParameters.Add(useAdditionalFormulasRoof);

                // RecalculateVConnections
                var recalculateVConnectionsRule = RuleParameterExtended.CreateBooleanParameter("recalculateVConnections",
                   FramingLocalizationUtils.GetString("globalCaptionRecalculateVConnections"),
                   _base.RecalculateVConnections);
                // The entry is hidden and read-only, so its value passes through unchanged from
                // ToolSettings to UpdateFromRuleParameters.
                recalculateVConnectionsRule.ReadOnly = true;
                recalculateVConnectionsRule.IsVisible = false;
                _allParameters.Add(recalculateVConnectionsRule);
                newAlgorithmParameters.Add(recalculateVConnectionsRule);


                // Z Justification
                RuleParameterExtended zJustificationRule = new RuleParameterExtended()
                {
                    Name = "rpZJustification",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionZJustification"),
                };

                // Only members that BeamZJustificationExtensions accepts for the current tool
                // become choices, keyed by member name for the later UpdateEnum call.
                foreach (BeamZJustification em in Enum.GetValues(typeof(BeamZJustification)))
                {
                    if (BeamZJustificationExtensions.IsValidForCurrentTool(em) == true)
                    {
                        zJustificationRule.AddKeyValue(
                        Enum.GetName(typeof(BeamZJustification), em),
                        em.GetDescription());
                    }
                }

                zJustificationRule.SetDataType(typeof(string));
                // If enableFormulasForWood is true, the sync call at the end of this method
                // overwrites this value with Origin and makes the entry read-only.
                zJustificationRule.ValueString = Enum.GetName(typeof(BeamZJustification), _base.ZJustification);
                _allParameters.Add(zJustificationRule);
                zJustificationParameters.Add(zJustificationRule);


                // Minimal cripple cut length rule
                RuleParameterExtended minimalCrippleCutLengthRule = new RuleParameterExtended(doc,
                    "ruleMinimalCripleCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalCripleCutLength"),
                    UnitType.UT_Length,
                    _base.MinimalCripleCutLength.Value,
                    "",
                    true);

                _allParameters.Add(minimalCrippleCutLengthRule);
                allignSecondParameters.Add(minimalCrippleCutLengthRule);

                // Minimal bottom cripple cut length rule

                RuleParameterExtended minimalBottomCrippleCutLengthRule = new RuleParameterExtended(doc,
                    "ruleMinimalBottomCripleCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalBottomCripleCutLength"),
                    UnitType.UT_Length,
                    _base.MinimalBottomCripleCutLength.Value,
                    "");

                // This and the other cut-length entries are written back inside separate try
                // blocks, so a failed read of one leaves only that setting unchanged.
                _allParameters.Add(minimalBottomCrippleCutLengthRule);
                allignSecondParameters.Add(minimalBottomCrippleCutLengthRule);

                // Cripple Delete
                RuleParameterExtended dontAddCripplesIfShorterRule = new RuleParameterExtended()
                {
                    Name = "dontAddCriplesIfLessThenMinimalLength",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLength"),
                    ValueString = Convert.ToString(_base.DeleteCrippleStudsIfLenthLessThenMinimal)
                };
                // Goes into the second align group next to the cripple cut lengths it refers to.
                // It is keyed "dontAddCriplesIfLessThenMinimalLength" for write-back.
                dontAddCripplesIfShorterRule.SetDataType(typeof(bool));
                _allParameters.Add(dontAddCripplesIfShorterRule);
                allignSecondParameters.Add(dontAddCripplesIfShorterRule);

                // Minimal top trimmer cut length rule
                RuleParameterExtended minimalTopTrimmerCutLengthRule = new RuleParameterExtended(doc,
                    "ruleMinimalTopTrimmerCutLength",
                    FramingLocalizationUtils.GetString("ruleMinimalTopTrimmerCutLength"),
                    UnitType.UT_Length,
                    _base.MinimalTopTrimmerCutLength.Value,
                    "");

                _allParameters.Add(minimalTopTrimmerCutLengthRule);
                allignSecondParameters.Add(minimalTopTrimmerCutLengthRule);


                // Minimal bottom trimmer cut length rule
                RuleParameterExtended minimalBottomTrimmerCutLengthRule = new RuleParameterExtended(doc,
                    "ruleMinimalBottomTrimmerCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalBottomTrimmerCutLength"),
                    UnitType.UT_Length,
                    _base.MinimalBottomTrimmerCutLength.Value,
                    "");
                _allParameters.Add(minimalBottomTrimmerCutLengthRule);
                allignSecondParameters.Add(minimalBottomTrimmerCutLengthRule);

                // Trimmer Delete
                RuleParameterExtended dontAddTrimmersIfShorterRule = new RuleParameterExtended()
                {
                    Name = "dontAddTrimmersIfLessThenMinimalLength",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLength"),
                    ValueString = Convert.ToString(_base.DeleteTrimmerStudsIfLenthLessThenMinimal)
                };
                // Same pattern as the cripple switch, but it pairs with the trimmer cut lengths
                // and is keyed "dontAddTrimmersIfLessThenMinimalLength".
                dontAddTrimmersIfShorterRule.SetDataType(typeof(bool));
                _allParameters.Add(dontAddTrimmersIfShorterRule);
                allignSecondParameters.Add(dontAddTrimmersIfShorterRule);

                // CutLogEnds Rule
                var cutLogEnds = RuleParameterExtended.CreateBooleanParameter(
                    nameof(ToolSettings.CutLogEnds),
                    Ac.Mui.Localization.GetString("globalCaptionCutLogEnds"),
                    _base.CutLogEnds,
                    isVisible: GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool()
                    || GLOBAL_STATE.IsWoodTool() && GLOBAL_SETTINGS.OPEN_ALL_TREE
                    );
                // The isVisible expression groups as (wall and wood) or (wood and OPEN_ALL_TREE),
                // because && binds tighter than ||. So a wood floor tool shows the entry only when
                // OPEN_ALL_TREE is set, and a non-wood tool never shows it.
                _allParameters.Add(cutLogEnds);
                allignSecondParameters.Add(cutLogEnds);


                // Number top bottom plates
                RuleParameterExtended numberTopBottomPlatesRule = new RuleParameterExtended()
                {
                    IsVisible = false,
                    Name = "ruleNumberTopBottomPlates",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionNumberTopBottomPlates"),
                    ValueString = Convert.ToString(_base.NumberTopBottomPlates),
                };
                // The entry starts hidden and sits in ShowHideSettings' list, so the two calls at
                // the end of creation decide whether it is visible.
                numberTopBottomPlatesRule.SetDataType(typeof(bool));
                _allParameters.Add(numberTopBottomPlatesRule);
                allignThirdParameters.Add(numberTopBottomPlatesRule);

                // Special stud numbering
                RuleParameterExtended specialStudNumberingRule = new RuleParameterExtended()
                {
                    IsVisible = false,
                    Name = "ruleSpecialStudNumbering",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSpecialStudNumbering"),
                    ValueString = Convert.ToString(_base.SpecialStudNumbering)
                };
                specialStudNumberingRule.SetDataType(typeof(bool));
                _allParameters.Add(specialStudNumberingRule);
                allignThirdParameters.Add(specialStudNumberingRule);

                // Minimal plate LENGTH
                RuleParameterExtended minimalPlateLengthRule = RuleParameterExtended.CreateDoubleLengthParameter(
                    nameof(_base.MinimalPlateLength),
                    FramingLocalizationUtils.GetString("globalCaptionMinimalPlateLength"),
                    _base.MinimalPlateLength,
                    doc: doc);
                // The key is "MinimalPlateLength", taken from nameof. UpdateFromRuleParameters
                // passes the same nameof to UpdateDoubleLength.
                minimalPlateLengthRule.ToolTipDescription = "DefaultDataTemplateHalfLength";

                _allParameters.Add(minimalPlateLengthRule);
                allignThirdParameters.Add(minimalPlateLengthRule);

                // Minimal cutting length of studs and noggings
                RuleParameterExtended minimalNoggingCutLengthRule = new RuleParameterExtended(doc,
                    "ruleMinimalNoggingCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalNoggingCutLength"),
                    UnitType.UT_Length,
                    _base.MinimalNoggingCutLength.Value,
                    "");

                // The key from nameof is "MinimalStudCutLength". UpdateFromRuleParameters looks it
                // up with that literal text, so renaming the property changes this key but not the
                // lookup.
                var minimalStudCutLengthRule = RuleParameterExtended.CreateDoubleLengthParameter(
                    nameof(_base.MinimalStudCutLength),
                    FramingLocalizationUtils.GetString("globalCaptionMinimalStudCutLength"),
                    _base.MinimalStudCutLength.Value,
                     doc: doc);

                _allParameters.Add(minimalNoggingCutLengthRule);
                // minimalNoggingCutLengthRule is created before the stud cut length entry and also added before it, so
                // the nogging entry comes first in allignThirdParameters.
                allignThirdParameters.Add(minimalNoggingCutLengthRule);

                _allParameters.Add(minimalStudCutLengthRule);
                allignThirdParameters.Add(minimalStudCutLengthRule);

                // The caption is fetched once into a local and passed to the constructor; it is
                // not adjusted per tool like the timber captions below.
                string labelSplitSidingIfRemainingWidthLessThen = FramingLocalizationUtils.GetString("globalCaptionSplitSidingIfRemainingWidthLessThen");
                RuleParameterExtended splitSidingIfRemainingWidthLessRule = new RuleParameterExtended(doc,
                    "ruleSplitSidingIfRemainingWidthLessThen",
                    labelSplitSidingIfRemainingWidthLessThen,
                    UnitType.UT_Length,
                    _base.SplitSidingIfRemainingWidthLessThen,
                    "");
                _allParameters.Add(splitSidingIfRemainingWidthLessRule);
                allignThirdParameters.Add(splitSidingIfRemainingWidthLessRule);

                RuleParameterExtended minimalSidingWidthWithLastRowRule = new RuleParameterExtended(doc,
                      "ruleMinimalSidingWithLastRow",
                      FramingLocalizationUtils.GetString("globalCaptionMinimalSidingWithLastRow"),
                      UnitType.UT_Length,
                      _base.MinimalSidingWithLastRow,
                      "");
                _allParameters.Add(minimalSidingWidthWithLastRowRule);
                allignThirdParameters.Add(minimalSidingWidthWithLastRowRule);

                RuleParameterExtended rpSidingMinimumLengthOfTimber = new RuleParameterExtended(doc,
                   "rulMinimumLegthOfTimberSplit",
                   FramingLocalizationUtils.GetString("globalCaptionMinLegthOfTimberSplit"),
                   UnitType.UT_Length,
                   _base.MinimumLegthOfTimberSplit,
                   "");
                // For the steel tool only the caption is swapped. The Name stays
                // "rulMinimumLegthOfTimberSplit", so write-back is unaffected.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    rpSidingMinimumLengthOfTimber.Caption = FramingLocalizationUtils.GetString("globalCaptionMinLegthOfTimberSplitSteel");
                }

                _allParameters.Add(rpSidingMinimumLengthOfTimber);
                allignThirdParameters.Add(rpSidingMinimumLengthOfTimber);

                // Maximum length of timber
                RuleParameterExtended maximumLengthOfTimberRule = new RuleParameterExtended(doc,
                        "ruleMaximumLegthOfTimber",
                        FramingLocalizationUtils.GetString("globalCaptionMaxLegthOfTimber"),
                        UnitType.UT_Length,
                        _base.MaximumLegthOfTimber.Value,
                        "");
                // As with the minimum split length, the steel tool changes only the caption. The
                // key used by UpdateFromRuleParameters stays "ruleMaximumLegthOfTimber".
                if (GLOBAL_STATE.IsSteelTool())
                {
                    maximumLengthOfTimberRule.Caption = FramingLocalizationUtils.GetString("globalCaptionMaxLegthOfTimberSteel");
                }

                _allParameters.Add(maximumLengthOfTimberRule);
                allignThirdParameters.Add(maximumLengthOfTimberRule);

                // The nameof key "MaximumLengthOfTimberForTopCoverBottomPad" has to equal the
                // literal that UpdateFromRuleParameters passes to UpdateDouble. Because the stored
                // value is read with .Value, an empty setting would throw into the outer catch.
                RuleParameterExtended maximalLengthOfTimberForTopCoverBottomPad = RuleParameterExtended.CreateDoubleLengthParameter(
                    nameof(_base.MaximumLengthOfTimberForTopCoverBottomPad),
                    FramingLocalizationUtils.GetString("globalCaptionMaximumLengthOfTimberForTopCoverBottomPad"),
                    _base.MaximumLengthOfTimberForTopCoverBottomPad.Value,
                    doc: doc);
                maximalLengthOfTimberForTopCoverBottomPad.ToolTipDescription = "DefaultDataTemplateHalfLength";

                _allParameters.Add(maximalLengthOfTimberForTopCoverBottomPad);
                allignThirdParameters.Add(maximalLengthOfTimberForTopCoverBottomPad);

                // Maximum length of splitted timber
                RuleParameterExtended maximumLengthOfTimberSplitLengthenRule = new RuleParameterExtended(doc,
                       "ruleMaximumLegthOfTimberSplitLenthen",
                       Ac.Mui.Localization.GetString("globalCaptionMaxLegthOfTimberSplitLenthen"),
                       UnitType.UT_Length,
                       _base.MaximumLegthOfTimberSplitLenthen.Value,
                       "");
                _allParameters.Add(maximumLengthOfTimberSplitLengthenRule);
                allignThirdParameters.Add(maximumLengthOfTimberSplitLengthenRule);

                // Shown for floor tools or when IsRockwoolTool is set. Otherwise it stays hidden
                // but is still written back.
                RuleParameterExtended useSplitPlatesWithMinimalLastElementLengthRule = RuleParameterExtended.CreateBooleanParameter(
                    "rpUseSplitPlatesWithMinimalLastElementLengthRule",
                     FramingLocalizationUtils.GetString("globalCaptionSpecialSplitRule"),
                    _base.UseSpecialRuleForSplitPlates,
                    isVisible: (GLOBAL_STATE.IsFloor() || GLOBAL_STATE.IsRockwoolTool)
                    );

                _allParameters.Add(useSplitPlatesWithMinimalLastElementLengthRule);
                allignThirdParameters.Add(useSplitPlatesWithMinimalLastElementLengthRule);

                // Noogging to Plate limits
                noggingLimits.Add(RuleParameterExtended.CreateBooleanParameter(
                    nameof(_base.NoggingToPlateLimits.MeasureDistanceBetweenAxis),
                    FramingLocalizationUtils.GetString("globalCaptionMeasureDistBetweenAxies"),
                    _base.NoggingToPlateLimits.MeasureDistanceBetweenAxis));
                // Keys come from nameof on nested members, so they are the bare names
                // "MeasureDistanceBetweenAxis" and "MinimalDistance". Write-back looks them up by
                // those short names, so another entry with the same short Name would be found in
                // their place.
                noggingLimits.Add(RuleParameterExtended.CreateDoubleLengthParameter(
                    nameof(_base.NoggingToPlateLimits.MinimalDistance),
                    FramingLocalizationUtils.GetString("globalCaptionMinimalDistance"),
                    _base.NoggingToPlateLimits.MinimalDistance,
                    doc: doc));

                // This AddRange is the only route from this group into the flat list. An entry
                // added to noggingLimits after this line would never be written back.
                _allParameters.AddRange(noggingLimits);

                // Prepare Cut Main Group
                ObservableCollectionEx<RuleParameterExtended> cutMainTermModelSubGroup = new ObservableCollectionEx<RuleParameterExtended>();

                // The main cut group starts visible. Its companion group below starts hidden and
                // is switched by ShowHideSettings.
                RuleParameterExtended cutMainTermModelSubGroup_Rule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    IsVisible = true,
                    Name = "instanceCutGroupMain_Rule",
                    Caption = "",
                    ValueObject = cutMainTermModelSubGroup
                };


                // Prepare Cut Combo
                ObservableCollectionEx<RuleParameterExtended> cutTermModelSubGroup = new ObservableCollectionEx<RuleParameterExtended>();

                // The group starts hidden and is listed in ShowHideSettings as
                // "instanceCutGroup_Rule". Its two plate-cut entries therefore appear only when
                // the toggle shows the group.
                RuleParameterExtended cutTermModelSubGroup_Rule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    IsVisible = false,
                    Name = "instanceCutGroup_Rule",
                    Caption = "",
                    ValueObject = cutTermModelSubGroup
                };

                // CutStuds
                RuleParameterExtended cutStudsRule = new RuleParameterExtended()
                {
                    Name = "CutBeams_StudsRule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionCutBeams"),
                    ValueString = Convert.ToString(_base.CutBeams),
                };
                cutStudsRule.SetDataType(typeof(bool));
                _allParameters.Add(cutStudsRule);
                cutMainTermModelSubGroup.Add(cutStudsRule);

                // CutNonSteepedRidges
                var cutNonSteepedRidges = RuleParameterExtended.CreateBooleanParameter(
                        nameof(_base.CutNonSteepedRidges)
                   ,
                   FramingLocalizationUtils.GetString("globalCaptionCutUnstepedRidges"),
                  _base.CutNonSteepedRidges,
                  isVisible: GLOBAL_STATE.IsWoodTool()
                   );

                // Visible only for the wood tool. Its nameof key "CutNonSteepedRidges" is matched
                // by the literal in UpdateFromRuleParameters.
                _allParameters.Add(cutNonSteepedRidges);
                cutMainTermModelSubGroup.Add(cutNonSteepedRidges);

                // Cut only with same frame beams
                RuleParameterExtended cutSameModuesRule = new RuleParameterExtended()
                {
                    Name = "CutOnlyWithSameFrameBeamsRule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionCutOnlyWithSameFrameBeams"),
                    ValueString = Convert.ToString(_base.CutOnlyWithSameFrameBeams),
                };
                cutSameModuesRule.SetDataType(typeof(bool));
                _allParameters.Add(cutSameModuesRule);
                cutMainTermModelSubGroup.Add(cutSameModuesRule);

                // Cut elements in other modules
                RuleParameterExtended cutPrtHostWEleRule = new RuleParameterExtended()
                {
                    Name = "cutPartHostWithFrameElementsRule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionCutPartHostWithFrameElements"),
                    ValueString = Convert.ToString(_base.CutPartHostWithFrameElements),
                };
                cutPrtHostWEleRule.SetDataType(typeof(bool));
                _allParameters.Add(cutPrtHostWEleRule);
                cutMainTermModelSubGroup.Add(cutPrtHostWEleRule);

                RuleParameterExtended cutPrtTopBottomPlatesRule = new RuleParameterExtended()
                {
                    Name = "CutTopBottomPlates_StudsRule",
                    Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlateSetting"),
                    ValueString = Convert.ToString(_base.CutTopBottomPlates)
                };
                cutPrtTopBottomPlatesRule.SetDataType(typeof(bool));
                _allParameters.Add(cutPrtTopBottomPlatesRule);
                // These two entries belong to the hidden cut group, not the main one. They are
                // still in the flat list, so they are written back whether or not the group is
                // shown.
                cutTermModelSubGroup.Add(cutPrtTopBottomPlatesRule);

                RuleParameterExtended inverseTopBottomPlateCut = new RuleParameterExtended()
                {
                    Name = "inverseTopBottomPlateCut",
                    Caption = Ac.Mui.Localization.GetString("globalCutTopBottomPlatesInverse"),
                    ValueString = Convert.ToString(_base.InverseTopBottomPlateCut)
                };
                inverseTopBottomPlateCut.SetDataType(typeof(bool));
                _allParameters.Add(inverseTopBottomPlateCut);
                cutTermModelSubGroup.Add(inverseTopBottomPlateCut);

                // Both cut groups are attached only after their children are filled. They follow
                // the nogging-limits group in display order.
                _instanceRuleParameters.Add(cutMainTermModelSubGroup_Rule);
                _instanceRuleParameters.Add(cutTermModelSubGroup_Rule);


                // Create Other management subgroup 
                ObservableCollectionEx<RuleParameterExtended> otherManagementsubgroup = new ObservableCollectionEx<RuleParameterExtended>();

                // The other-settings group holds the rotate, mitre, join and attached-host entries
                // added below.
                RuleParameterExtended miscGroupRule = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "instanceOtherGroup_Rule",
                    Caption = "",
                    ValueObject = otherManagementsubgroup
                };

                // Right side rotate to write type

                RuleParameterExtended writeLeftRightToRightSideRotate = new RuleParameterExtended()
                {
                    Name = "ruleWriteLeftRightToRightSideRotateType",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionWriteLeftRightToRightSideRotateType"),
                    ValueString = Convert.ToString(_base.WriteLeftRightToRightSideRotateType)
                };
                writeLeftRightToRightSideRotate.SetDataType(typeof(bool));
                _allParameters.Add(writeLeftRightToRightSideRotate);
                otherManagementsubgroup.Add(writeLeftRightToRightSideRotate);

                // Right side rotate to
                RuleParameterExtended rightSideRotateTypeRule = new RuleParameterExtended
                {
                    Name = "RotateType",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRightSideRotateType"),
                };

                // DoNotRotate is never offered for the right-side rotation, so the list holds
                // every other member of RightSideRotateType.
                foreach (RightSideRotateType em in Enum.GetValues(typeof(RightSideRotateType)))
                {
                    if (em == RightSideRotateType.DoNotRotate)
                    {
                        continue;
                    }

                    rightSideRotateTypeRule.AddKeyValue(
                        Enum.GetName(typeof(RightSideRotateType), em),
                        em.GetDescription());
                }

                // The stored member name is written as-is. If the stored value is DoNotRotate,
                // ValueString becomes "DoNotRotate", which is not among the keys added above.
                rightSideRotateTypeRule.ValueString = Enum.GetName(
                    typeof(RightSideRotateType),
                    _base.RIGHT_SIDE_ROTATE_TYPE);

                rightSideRotateTypeRule.SetDataType(typeof(string));
                _allParameters.Add(rightSideRotateTypeRule);
                otherManagementsubgroup.Add(rightSideRotateTypeRule);

                // Bottom plates rotate to
                RuleParameterExtended bottomPlateRotateTypeRule = new RuleParameterExtended
                {
                    Name = "bottomPlateRotateType",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionBottomPlateRotateType", "Bottom Plate Rotate Type"),
                };

                // The bottom plate offers only DoNotRotate and Flip. Any other member is left out,
                // unlike the right-side list, which offers everything except DoNotRotate.
                foreach (RightSideRotateType em in Enum.GetValues(
                    typeof(RightSideRotateType)))
                {
                    // Show only to options

                    if (em == RightSideRotateType.DoNotRotate ||
                        em == RightSideRotateType.Flip)
                    {
                        bottomPlateRotateTypeRule.AddKeyValue(
                        Enum.GetName(typeof(RightSideRotateType), em),
                        em.GetDescription());
                    }
                }

                bottomPlateRotateTypeRule.ValueString = Enum.GetName(
                    typeof(RightSideRotateType),
                    _base.BottomPlateRotateType);

                bottomPlateRotateTypeRule.SetDataType(typeof(string));
                _allParameters.Add(bottomPlateRotateTypeRule);
                otherManagementsubgroup.Add(bottomPlateRotateTypeRule);


                // Apply Mitter To Top Bottom Plates
                var mitterTopBottomPlatesRule = new RuleParameterExtended()
                {
                    Name = "ruleMitterTopBottomPlates",
                    Caption = Ac.Mui.Localization.GetString("ruleMitterTopBottomPlates"),
                    ValueString = Convert.ToString(_base.MitterTopBottomPlates.Value),
                    IsVisible = !GLOBAL_STATE.IsRoof(),
                };
                // Hidden for the roof tool. Since .Value is read on the stored setting, an empty
                // value would throw into the outer catch here.
                mitterTopBottomPlatesRule.SetDataType(typeof(bool));
                _allParameters.Add(mitterTopBottomPlatesRule);
                otherManagementsubgroup.Add(mitterTopBottomPlatesRule);

                var applyMitterOffToWallToolMitterTopBottomPlatesRule = new RuleParameterExtended()
                {
                    Name = "applyMitterOffToWallToolMitterTopBottomPlates",
                    Caption = Ac.Mui.Localization.GetString("ruleApplyMitterOffToWallToolMitterTopBottomPlates"),
                    ValueString = Convert.ToString(_base.ApplyMitterOffToWallToolMitterTopBottomPlates),
                    IsVisible = !GLOBAL_STATE.IsRoof(),
                };
                applyMitterOffToWallToolMitterTopBottomPlatesRule.SetDataType(typeof(bool));
                _allParameters.Add(applyMitterOffToWallToolMitterTopBottomPlatesRule);
                otherManagementsubgroup.Add(applyMitterOffToWallToolMitterTopBottomPlatesRule);

                // Apply Mitter To Side studs/plates 


                RuleParameterExtended mitterSidePlatesRule = new RuleParameterExtended()
                {
                    Name = "ruleMitterSideStudPlates",
                    IsVisible = false,
                    Caption = Ac.Mui.Localization.GetString("ruleMitterSideStudPlates"),
                    ValueString = Convert.ToString(_base.MitterSideStudPlates.Value),
                };
                // Starts hidden and is one of the entries ShowHideSettings toggles by Name.
                mitterSidePlatesRule.SetDataType(typeof(bool));
                _allParameters.Add(mitterSidePlatesRule);
                otherManagementsubgroup.Add(mitterSidePlatesRule);

                // Calculate dL
                RuleParameterExtended calculateDL = new RuleParameterExtended()
                {
                    Name = "ruleCalculateDL",
                    ReadOnly = true,
                    IsVisible = false,
                    Caption = Ac.Mui.Localization.GetString("ruleCalculateDL"),
                    ValueString = Convert.ToString(_base.CalculateDL),
                };
                // Hidden and read-only. ShowHideSettings can make it visible, but it stays
                // read-only either way.
                calculateDL.SetDataType(typeof(bool));
                _allParameters.Add(calculateDL);
                otherManagementsubgroup.Add(calculateDL);



                // Dissallow Joins
                RuleParameterExtended dissallowJoins = new RuleParameterExtended()
                {
                    Name = "ruleDisallowJoins",
                    IsVisible = false,
                    ReadOnly = true,
                    Caption = Ac.Mui.Localization.GetString("ruleDisallowJoins"),
                    ValueString = Convert.ToString(_base.DissallowJoins.Value),
                };
                // ruleDisallowJoins starts hidden. GetShowOrHide reads this entry's visibility as
                // the toggle state for the whole set ShowHideSettings handles, so changing its
                // starting IsVisible changes what the two calls at the end of this method leave
                // shown.
                dissallowJoins.SetDataType(typeof(bool));
                _allParameters.Add(dissallowJoins);
                otherManagementsubgroup.Add(dissallowJoins);



                #region ReactIfFrameHostTopIsAttached

                // Both attached-host switches are shown only for wall tools, but they are written
                // back for every tool.
                RuleParameterExtended reactWallAtIntteriorAtRule = new RuleParameterExtended()
                {
                    Name = "reactIfFrameHostTopIsAttachedInteriorWalls",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionReactIfFrameHostIsAttachedInteriorWalls"),
                    ValueString = Convert.ToString(_base.ReactIfFrameHostTopIsAttachedInteriorWall),
                    IsVisible = GLOBAL_STATE.IsWall(),
                };
                reactWallAtIntteriorAtRule.SetDataType(typeof(bool));
                _allParameters.Add(reactWallAtIntteriorAtRule);
                otherManagementsubgroup.Add(reactWallAtIntteriorAtRule);


                RuleParameterExtended reactWallAtExteriorAtRule = new RuleParameterExtended()
                {
                    Name = "reactIfFrameHostTopIsAttachedExteriorWalls",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionReactIfFrameHostIsAttachedExteriorWalls"),
                    ValueString = Convert.ToString(_base.ReactIfFrameHostTopIsAttachedExteriorWall),
                    IsVisible = GLOBAL_STATE.IsWall(),
                };
                reactWallAtExteriorAtRule.SetDataType(typeof(bool));
                _allParameters.Add(reactWallAtExteriorAtRule);
                otherManagementsubgroup.Add(reactWallAtExteriorAtRule);

                #endregion

                // The other-settings group is attached only after all its children exist, so it
                // follows the two cut groups.
                _instanceRuleParameters.Add(miscGroupRule);

                // Prepare Misc group
                ObservableCollectionEx<RuleParameterExtended> miscsubgroup = new ObservableCollectionEx<RuleParameterExtended>();


                // The second argument to GetString is the caption used when the localized string
                // is unavailable.
                RuleParameterExtended joinsOnElementBoundsAreCrossingDetctionRule = new RuleParameterExtended()
                {
                    Name = "considerJoinsInOnElementBoundsAsCrossing",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionJoinsOnElementBoundsAreCrossingDet", "Joins on Element Bounds are Crossing (Details)"),
                    ValueString = Convert.ToString(_base.ConsiderJoinsInOnElementBoundsAsCrossing),
                };
                joinsOnElementBoundsAreCrossingDetctionRule.SetDataType(typeof(bool));
                _allParameters.Add(joinsOnElementBoundsAreCrossingDetctionRule);
                miscsubgroup.Add(joinsOnElementBoundsAreCrossingDetctionRule);


                RuleParameterExtended miscGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "miscInstanceGroup_Rule",
                    Caption = "",
                    ValueObject = miscsubgroup
                };

                _instanceRuleParameters.Add(miscGroup);

                ObservableCollectionEx<RuleParameterExtended> slopedPlateParametersGroupBoxSubGroup = new ObservableCollectionEx<RuleParameterExtended>();
                // Shown only for wall tools. Its nameof key matches the nameof used when the value
                // is written back.
                var recalculateOpeningProfileAfterOffset = RuleParameterExtended.CreateBooleanParameter(
               nameof(ToolSettings.RecalculateOpeningProfileAfterOffset),
               FramingLocalizationUtils.GetString("globalCaptionRecalculateOpeningProfileAfterOffset"),
                _base.RecalculateOpeningProfileAfterOffset,
               isVisible: GLOBAL_STATE.IsWall()
               );

                _allParameters.Add(recalculateOpeningProfileAfterOffset);
                slopedPlateParametersGroupBoxSubGroup.Add(recalculateOpeningProfileAfterOffset);


                var enableTopSlopedOffset = new RuleParameterExtended()
                {
                    Name = "enableTopSlopedOffset",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionEnableTopSlopedOffset"),
                    ValueString = Convert.ToString(_base.EnableTopSlopedOffset),
                };
                enableTopSlopedOffset.SetDataType(typeof(bool));
                _allParameters.Add(enableTopSlopedOffset);
                slopedPlateParametersGroupBoxSubGroup.Add(enableTopSlopedOffset);




                // The sloped-plate group is the last group attached, so it ends the group list.
                RuleParameterExtended slopedPlateParametersGroupBox = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "slopedPlateParametersGroupBox",
                    Caption = "",
                    ValueObject = slopedPlateParametersGroupBoxSubGroup
                };

                _instanceRuleParameters.Add(slopedPlateParametersGroupBox);







                // Add Instance Settings ---------------------------------------
                _ruleParameters.Add(instanceParametersRule);


                // At this point _ruleParameters holds only the header instanceParametersRule.
                foreach (var p in _ruleParameters)
                {
                    _allParameters.Add(p);
                }


                // Group entries enter the flat list here. That is what lets SetVisibility find
                // "instanceCutGroup_Rule" and "instanceNewAlgorithmFamingGroup" by Name in
                // _allParameters.
                foreach (var p in _instanceRuleParameters)
                {
                    _allParameters.Add(p);
                }

                // The swap comes after both loops above. _allParameters therefore still holds the
                // header instanceParametersRule and every group entry, even when instance settings show the groups
                // without the header.
                if (isInstanceSettings == true)
                {
                    _ruleParameters = _instanceRuleParameters;
                }


                #endregion
            }
            catch
            {

            }

            // Each ShowHideSettings call flips the listed entries. ruleDisallowJoins starts
            // hidden, so this call shows them all and the next call, reading ruleDisallowJoins as
            // now visible, hides them all again. After both calls the listed entries end up
            // hidden.
            ShowHideSettings();
            ShowHideSettings();
            // Replays the enable-formulas rule once so the Z justification entry starts in step
            // with the switch. If the switch is on, Z justification becomes Origin and read-only.
            // If no entry is found, the sender is null and PropertyChangedMy does nothing.
            PropertyChangedMy(_allParameters.FindParameter("enableFormulasForWood"),
                new PropertyChangedEventArgs("enableFormulasForWood"));
        }

        /// <summary>
        /// Fills the opening-size group with four length entries and one boolean, all keyed by
        /// nameof on OpeningSizeLimits members, and then copies all five into the flat list.
        /// UpdateMinimumFrameableOpeningSizes reads them back by the same keys.
        /// </summary>
        void CreateMinimumFrameableOpeningSizes(
            ObservableCollectionEx<RuleParameterExtended> parameters,
            Document doc)
        {
            // Minimum opening sizes for opening type
            parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
                nameof(_base.OpeningSizeLimits.MinimumWindowSize),
                FramingLocalizationUtils.GetString("labelMinimumWindowSize"),
                _base.OpeningSizeLimits.MinimumWindowSize,
                doc));

            parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
                nameof(_base.OpeningSizeLimits.MinimumDoorSize),
                FramingLocalizationUtils.GetString("labelMinimumDoorSize"),
                _base.OpeningSizeLimits.MinimumDoorSize,
                doc));

            parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
                nameof(_base.OpeningSizeLimits.MinimumGenericOpeningSize),
                FramingLocalizationUtils.GetString("labelMinimumGenericOpeningSize"),
                _base.OpeningSizeLimits.MinimumGenericOpeningSize,
                doc));

            parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
                nameof(_base.OpeningSizeLimits.MinimumSystemOpeningSize),
                FramingLocalizationUtils.GetString("labelMinimumSystemOpeningSize"),
                _base.OpeningSizeLimits.MinimumSystemOpeningSize,
                doc));

            // This runs before the boolean below is added, and parameters is empty on entry, so exactly
            // the four length entries get this ToolTipDescription. Moving the boolean above this
            // line would give it the same value.
            parameters.ForEachExt(rp =>
                rp.ToolTipDescription = "DefaultDataTemplateHalfLength");

            parameters.Add(RuleParameterExtended.CreateBooleanParameter(
                nameof(_base.OpeningSizeLimits.EnablePartialOpeningAnalysis),
                FramingLocalizationUtils.GetString("labelEnablePartialOpeningAnalysis"),
                _base.OpeningSizeLimits.EnablePartialOpeningAnalysis));

            // Runs after every Add in this method, so all five entries reach the flat list. The
            // caller adds nothing else to this collection.
            parameters.ForEachExt(_allParameters.Add);
        }
        /// <summary>
        /// Each value goes through a collection extension that takes the key, the document and the
        /// current value. The current value is passed so the setting has something to fall back on
        /// when the entry cannot be used.
        /// </summary>
        void UpdateMinimumFrameableOpeningSizes(Document doc)
        {
            _base.OpeningSizeLimits.MinimumWindowSize =
                _allParameters.UpdateDoubleLength(
                    nameof(_base.OpeningSizeLimits.MinimumWindowSize),
                    doc,
                    _base.OpeningSizeLimits.MinimumWindowSize);

            _base.OpeningSizeLimits.MinimumDoorSize =
                _allParameters.UpdateDoubleLength(
                    nameof(_base.OpeningSizeLimits.MinimumDoorSize),
                    doc,
                    _base.OpeningSizeLimits.MinimumDoorSize);

            _base.OpeningSizeLimits.MinimumGenericOpeningSize =
                _allParameters.UpdateDoubleLength(
                    nameof(_base.OpeningSizeLimits.MinimumGenericOpeningSize),
                    doc,
                    _base.OpeningSizeLimits.MinimumGenericOpeningSize);

            _base.OpeningSizeLimits.MinimumSystemOpeningSize =
                _allParameters.UpdateDoubleLength(
                    nameof(_base.OpeningSizeLimits.MinimumSystemOpeningSize),
                    doc,
                    _base.OpeningSizeLimits.MinimumSystemOpeningSize);

            _base.OpeningSizeLimits.EnablePartialOpeningAnalysis =
                _allParameters.UpdateBoolean(
                    nameof(_base.OpeningSizeLimits.EnablePartialOpeningAnalysis),
                    _base.OpeningSizeLimits.EnablePartialOpeningAnalysis);
        }
        /// <summary>
        /// Copies every entry back into _base, always through the flat list, so it works the same
        /// whether RuleParameters was swapped to the group list or not. It relies on
        /// CreateRuleParameters having filled _allParameters. Several reads sit in their own try
        /// blocks, so one failure leaves only that setting unchanged.
        /// </summary>
        public void UpdateFromRuleParameters(Autodesk.Revit.DB.Document doc)
        {
            // The stud-between-openings options are written back first, from the same flat list as
            // everything else.
            UpdateTypeParametersStudsBetweenOpenings();

            // The member UpdateBoolean returns the entry's boolean when the Name is found and the
            // passed current value otherwise. So a missing entry leaves the setting as it was.
            _base.ConsiderJoinsInOnElementBoundsAsCrossing = UpdateBoolean(
                "considerJoinsInOnElementBoundsAsCrossing",
                _base.ConsiderJoinsInOnElementBoundsAsCrossing);

            _base.EnableTopSlopedOffset = UpdateBoolean(
                "enableTopSlopedOffset",
                _base.EnableTopSlopedOffset);

            _base.RecalculateOpeningProfileAfterOffset = UpdateBoolean(
                nameof(_base.RecalculateOpeningProfileAfterOffset),
                _base.RecalculateOpeningProfileAfterOffset);
            _base.NumberTopBottomPlates = UpdateBoolean("ruleNumberTopBottomPlates",
                _base.NumberTopBottomPlates);

            _base.SpecialStudNumbering = UpdateBoolean("ruleSpecialStudNumbering",
                _base.SpecialStudNumbering);

            _base.JoinsAreToOwnLocationPoint = UpdateBoolean("joinsAreToOwnLocationPoint",
                _base.JoinsAreToOwnLocationPoint);

            _base.DeleteCrippleStudsIfLenthLessThenMinimal = UpdateBoolean("dontAddCriplesIfLessThenMinimalLength",
           _base.DeleteCrippleStudsIfLenthLessThenMinimal);

            _base.CutLogEnds = UpdateBoolean(nameof(ToolSettings.CutLogEnds),
                _base.CutLogEnds);

            _base.DeleteTrimmerStudsIfLenthLessThenMinimal = UpdateBoolean("dontAddTrimmersIfLessThenMinimalLength",
           _base.DeleteTrimmerStudsIfLenthLessThenMinimal);

            // Which UpdateDouble overload runs depends on the declared type of the setting. A
            // plain double uses the non-nullable overload, while settings read with .Value at
            // creation use the nullable one.
            _base.SplitSidingIfRemainingWidthLessThen = UpdateDouble("ruleSplitSidingIfRemainingWidthLessThen",
           doc,
           _base.SplitSidingIfRemainingWidthLessThen);

            _base.MinimalSidingWithLastRow = UpdateDouble("ruleMinimalSidingWithLastRow",
                doc,
                _base.MinimalSidingWithLastRow);

            _base.MinimumLegthOfTimberSplit = UpdateDouble("rulMinimumLegthOfTimberSplit",
                doc,
                _base.MinimumLegthOfTimberSplit);

            // MaximumLegthOfTimber was read with .Value at creation, so this call binds to the
            // nullable UpdateDouble overload.
            _base.MaximumLegthOfTimber = UpdateDouble("ruleMaximumLegthOfTimber",
                doc,
                _base.MaximumLegthOfTimber);


            _base.MaximumLengthOfTimberForTopCoverBottomPad = UpdateDouble("MaximumLengthOfTimberForTopCoverBottomPad",
                doc,
                _base.MaximumLengthOfTimberForTopCoverBottomPad);

            try
            {
                // If the lookup yields null, the chained call throws a NullReferenceException. The
                // empty catch swallows it, and the previous value stays in place.
                _base.MaximumLegthOfTimberSplitLenthen =
                   _allParameters.FindParameter("ruleMaximumLegthOfTimberSplitLenthen").
                       GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MaximumLegthOfTimberSplitLenthen.Value);
            }
            catch
            {
            }

            // This is the collection's own UpdateBoolean extension, not the private member of the
            // same name. It receives the key and the current value in the same way.
            _base.UseSpecialRuleForSplitPlates = _allParameters.UpdateBoolean("rpUseSplitPlatesWithMinimalLastElementLengthRule",
                _base.UseSpecialRuleForSplitPlates);
            try
            {
                _base.MinimalCripleCutLength =
                _allParameters.FindParameter("ruleMinimalCripleCutLength").
                    GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalCripleCutLength.Value);


            }
            catch
            {
            }
            UpdateMinimumFrameableOpeningSizes(doc);

            _base.EnableFormulasForWoodElements = UpdateBoolean("enableFormulasForWood",
                _base.EnableFormulasForWoodElements);

            _base.RecalculateVConnections = UpdateBoolean("recalculateVConnections",
                _base.RecalculateVConnections);

            try
            {
                // UpdateEnum gets the current ZJustification as its fallback. The try block keeps
                // any exception from stopping the remaining write-backs.
                _base.ZJustification = _allParameters.UpdateEnum<BeamZJustification>("rpZJustification",
                _base.ZJustification);
            }
            catch
            {
            }

            try
            {
                _base.MinimalTopTrimmerCutLength =
                _allParameters.FindParameter("ruleMinimalTopTrimmerCutLength").
                    GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalTopTrimmerCutLength.Value);
            }
            catch
            {
            }

            try
            {
                _base.MinimalBottomTrimmerCutLength =
                _allParameters.FindParameter("ruleMinimalBottomTrimmerCutLength").
                    GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalBottomTrimmerCutLength.Value);
            }
            catch
            {
            }

            try
            {
                _base.MinimalBottomCripleCutLength =
                _allParameters.FindParameter("ruleMinimalBottomCripleCutLength").
                    GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalBottomCripleCutLength.Value);
            }
            catch
            {
            }
            try
            {
                _base.MinimalNoggingCutLength =
                _allParameters.FindParameter("ruleMinimalNoggingCutLength").
                    GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalNoggingCutLength.Value);
            }
            catch
            {
            }

            _base.MinimalPlateLength = _allParameters.UpdateDoubleLength(
                nameof(_base.MinimalPlateLength),
                doc,
                _base.MinimalPlateLength);

            // The literal key must equal what nameof(_base.MinimalStudCutLength) produced when the
            // entry was created.
            _base.MinimalStudCutLength = _allParameters.UpdateDoubleLength(
                "MinimalStudCutLength",
                doc,
                _base.MinimalStudCutLength.Value);

            _base.CutBeams = UpdateBoolean("CutBeams_StudsRule",
                _base.CutBeams);

            // The literal "CutNonSteepedRidges" matches the nameof key used when this entry was
            // created.
            _base.CutNonSteepedRidges = UpdateBoolean("CutNonSteepedRidges",
              _base.CutNonSteepedRidges);

            _base.CutPartHostWithFrameElements = UpdateBoolean("cutPartHostWithFrameElementsRule",
                _base.CutPartHostWithFrameElements);

            _base.CutOnlyWithSameFrameBeams = UpdateBoolean("CutOnlyWithSameFrameBeamsRule",
                _base.CutOnlyWithSameFrameBeams);

            _base.FrameLayersByCurrentLayerProfile = UpdateBoolean("frameLayersByCurrentLayerProfile",
                _base.FrameLayersByCurrentLayerProfile);

            _base.RotatePlateByHostFace = _allParameters.UpdateEnum<TopBottomPlateOnFacePlaneRotation>("RotatePlateByHostFace",
                _base.RotatePlateByHostFace);

            _base.UseAdditionalFormulasRoof = _allParameters.UpdateBoolean("UseAdditionalFormulasRoof",
                _base.UseAdditionalFormulasRoof);

            try
            {
                // Enum.Parse throws for a string that is not a member name. The catch then keeps
                // the previous resolve type.
                _base.ElementIntersectsBboxResolveType = (ElementIntersectsBoundingBoxResolveType)Enum.Parse(
                    typeof(ElementIntersectsBoundingBoxResolveType),
                    _allParameters.FindParameter("elIntersectsBboxResolveType").
                       GetValueString());
            }
            catch
            {
            }

            try
            {
                // Parses the chosen key back into RightSideRotateType. A null lookup or an unknown
                // name falls into the empty catch and leaves the stored value.
                _base.RIGHT_SIDE_ROTATE_TYPE = (RightSideRotateType)Enum.Parse(
                    typeof(RightSideRotateType),
                    _allParameters.FindParameter("RotateType").
                       GetValueString());
            }
            catch
            {
            }

            _base.WriteLeftRightToRightSideRotateType = UpdateBoolean("ruleWriteLeftRightToRightSideRotateType",
                _base.WriteLeftRightToRightSideRotateType);
            try
            {
                // Works the same way as the right-side rotation, but for the two-option bottom
                // plate list.
                _base.BottomPlateRotateType = (RightSideRotateType)Enum.Parse(
                    typeof(RightSideRotateType),
                    _allParameters.FindParameter("bottomPlateRotateType").
                       GetValueString());
            }
            catch
            {
            }

            _base.CutTopBottomPlates = UpdateBoolean("CutTopBottomPlates_StudsRule",
           _base.CutTopBottomPlates);

            _base.ConnectHeadersToInternalKingStuds = UpdateBoolean("ruleConnectHeadersToInternalKingStuds",
           _base.ConnectHeadersToInternalKingStuds);

            _base.ConnectTopSupportHeadersToInternalKingStuds = UpdateBoolean("ruleConnectTopSupportHeadersToInternalKingStuds",
           _base.ConnectTopSupportHeadersToInternalKingStuds);

            // The nameof(ToolSettings.X) keys here produce the same strings as the keys used at
            // creation, whether those came from nameof on _base or on ToolSettings.
            _base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(nameof(ToolSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth),
            _base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth);

            _base.SeparateJoinedOpeningsFmModules = UpdateBoolean(nameof(ToolSettings.SeparateJoinedOpeningsFmModules),
            _base.SeparateJoinedOpeningsFmModules);

            _base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(nameof(ToolSettings.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth),
            _base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);

            _base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(nameof(ToolSettings.SelectHeaderConfigurationByCombinedJoinedOpeningWidth),
            _base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth);

            _base.AllowBraceAnOpeningIntersection = UpdateBoolean(nameof(ToolSettings.AllowBraceAnOpeningIntersection),
            _base.AllowBraceAnOpeningIntersection);

            _base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = UpdateBoolean(nameof(ToolSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound),
            _base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);

            _base.ConnectLongNoggingToInternalOpeningElement = UpdateBoolean(
                "ruleConnectLongNoggingToInternalOpeningElement",
                _base.ConnectLongNoggingToInternalOpeningElement);
            _base.MitterTopBottomPlates = UpdateBoolean("ruleMitterTopBottomPlates",
           _base.MitterTopBottomPlates);

            _base.ApplyMitterOffToWallToolMitterTopBottomPlates = UpdateBoolean(
                "applyMitterOffToWallToolMitterTopBottomPlates",
                _base.ApplyMitterOffToWallToolMitterTopBottomPlates);

            _base.CalculateDL = UpdateBoolean("ruleCalculateDL",
                _base.CalculateDL);

            _base.MitterSideStudPlates = UpdateBoolean("ruleMitterSideStudPlates",
                _base.MitterSideStudPlates);

            _base.DissallowJoins = UpdateBoolean("ruleDisallowJoins",
                _base.DissallowJoins);

            _base.ReactIfFrameHostTopIsAttachedExteriorWall = UpdateBoolean("reactIfFrameHostTopIsAttachedExteriorWalls",
                _base.ReactIfFrameHostTopIsAttachedExteriorWall);

            _base.ReactIfFrameHostTopIsAttachedInteriorWall = UpdateBoolean("reactIfFrameHostTopIsAttachedInteriorWalls",
                _base.ReactIfFrameHostTopIsAttachedInteriorWall);

            _base.AutoAllignCripplesWithStuds = UpdateBoolean("AutoAllignCripplesWithStudsRule",
           _base.AutoAllignCripplesWithStuds);

            _base.AutoAllignCriplesWithNearestLeftStud = UpdateBoolean("AutoAllignCripplesWithNearestStudsRule",
           _base.AutoAllignCriplesWithNearestLeftStud);

            _base.AllowFirstLastSpacingBiggerThenStudSpacing = UpdateBoolean("AllowFirstLastSpacingBiggerThenStudSpacing",
           _base.AllowFirstLastSpacingBiggerThenStudSpacing);


            _base.VJoinPanelsLengthenLShorthenF = UpdateBoolean("makeVJoinPanelsLengthenLShortherFreeRule",
                _base.VJoinPanelsLengthenLShorthenF);
            _base.RecalculateFirstLastStudSpacing = UpdateBoolean("AutoRecalculateFirstLastStudSpacingRule",
                _base.RecalculateFirstLastStudSpacing);
            _base.AllignWithMainFrame = UpdateBoolean("allignWithMainFrameRule",
                _base.AllignWithMainFrame);


            _base.InverseTopBottomPlateCut = UpdateBoolean("inverseTopBottomPlateCut",
                _base.InverseTopBottomPlateCut);

            // The nested nameof gives the bare key "MeasureDistanceBetweenAxis", matching the key
            // used when the entry was created in the nogging group.
            _base.NoggingToPlateLimits.MeasureDistanceBetweenAxis = UpdateBoolean(
                nameof(_base.NoggingToPlateLimits.MeasureDistanceBetweenAxis),
                _base.NoggingToPlateLimits.MeasureDistanceBetweenAxis);

            // The literal "MinimalDistance" is the key produced at creation by
            // nameof(_base.NoggingToPlateLimits.MinimalDistance).
            _base.NoggingToPlateLimits.MinimalDistance = UpdateDouble("MinimalDistance",
                   doc,
                   _base.NoggingToPlateLimits.MinimalDistance);
        }
        /// <summary>
        /// Picked for non-nullable bool settings. When the Name is found it returns the entry's
        /// boolean; otherwise it returns defaulValue unchanged.
        /// </summary>
        bool UpdateBoolean(string name,
        bool defaulValue)
        {
            RuleParameterExtended rp =
            _allParameters.FindParameter(name);

            if (rp != null)
            {
                return rp.GetValueBoolean();
            }
            else
            {
                return defaulValue;
            }
        }

        /// <summary>
        /// Picked by overload resolution when the second argument is bool?. When the entry exists
        /// the result is always a value, never null; only a missing entry can hand back a null
        /// default.
        /// </summary>
        bool? UpdateBoolean(string name,
        bool? defaulValue)
        {
            RuleParameterExtended rp =
            _allParameters.FindParameter(name);

            if (rp != null)
            {
                return rp.GetValueBoolean();
            }
            else
            {
                return defaulValue;
            }
        }

        /// <summary>
        /// The fallback is also handed to GetValueDoubleFromDoubleOfFractional, so it is available
        /// both when the entry is missing and when the entry is found.
        /// </summary>
        double UpdateDouble(string name,
               Autodesk.Revit.DB.Document doc,
               double defaultvalue)
        {
            RuleParameterExtended rp =
               _allParameters.FindParameter(name);

            if (rp != null)
            {
                return rp.GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, defaultvalue);
            }
            else
            {
                return defaultvalue;
            }
        }

        /// <summary>
        /// A null default with an existing entry uses 0 as the converter's fallback. A null default
        /// with no entry returns null. For example, with a missing key and default 2.5 the result
        /// is 2.5.
        /// </summary>
        double? UpdateDouble(string name,
           Autodesk.Revit.DB.Document doc,
           double? defaultvalue)
        {
            RuleParameterExtended rp =
               _allParameters.FindParameter(name);

            if (rp != null)
            {
                if (defaultvalue.HasValue)
                {
                    return rp.GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, defaultvalue.Value);
                }
                else
                {
                    return rp.GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, 0);
                }

            }
            else
            {
                return defaultvalue;
            }
        }

        /// <summary>
        /// Receives change events from all three collections, and is also called once directly at
        /// the end of CreateRuleParameters. Senders that are not RuleParameterExtended are ignored
        /// completely, including the forward to PropertyChangedHandler.
        /// </summary>
        public void PropertyChangedMy(object sender,
            PropertyChangedEventArgs e)
        {
            RuleParameterExtended prtSender = sender as RuleParameterExtended;

            if (prtSender != null)
            {
                // Alignment changes for studs between openings are handed to
                // StudsBetweenOpeningOptions along with the whole flat list, so it can adjust its
                // related entries.
                if (prtSender.Name == "StudsBetweenOpeningOptions.AlignmentType")
                {
                    StudsBetweenOpeningOptions.AlignTypePropertyChanged(_allParameters);
                }

                if (prtSender.Name == "frameLayersByCurrentLayerProfile")
                {
                    // RotatePlateByHostFace becomes read-only exactly when
                    // frameLayersByCurrentLayerProfile is false, the same rule the creation code
                    // applies at start.
                    _allParameters.SetReadOnlyForParameter("RotatePlateByHostFace", !prtSender.GetValueBoolean());

                }

                // Switching this entry on clears the nearest-stud entry if that one is on. If the
                // clearing is reported back here, the new value is false, so neither of these two
                // branches fires again.
                if (prtSender.Name == "AutoAllignCripplesWithStudsRule" && prtSender.GetValueBoolean() == true)
                {
                    var par = _allParameters.FirstOrDefault(x => x.Name == "AutoAllignCripplesWithNearestStudsRule");

                    if (par != null && par.GetValueBoolean() == true)
                    {
                        par.ValueString = false.ToString();
                    }

                }
                // This is the mirror of the rule above: switching the nearest-stud entry on clears
                // AutoAllignCripplesWithStudsRule.
                if (prtSender.Name == "AutoAllignCripplesWithNearestStudsRule" && prtSender.GetValueBoolean() == true)
                {
                    var par = _allParameters.FirstOrDefault(x => x.Name == "AutoAllignCripplesWithStudsRule");

                    if (par != null && par.GetValueBoolean() == true)
                    {
                        par.ValueString = false.ToString();
                    }

                }




                // When formulas for wood are switched on, Z justification is forced to Origin and
                // locked. Switching them off only unlocks the entry and keeps its current value.
                if (prtSender.Name == "enableFormulasForWood")
                {
                    try
                    {
                        RuleParameterExtended parzj =
                   _allParameters.FindParameter("rpZJustification");

                        if (prtSender.GetValueBoolean() == true)
                        {
                            if (parzj != null)
                            {
                                parzj.ValueString = Enum.GetName(
                                typeof(BeamZJustification),
                                BeamZJustification.Origin);
                            }

                        }

                        // The read-only flag simply follows the switch: read-only while on,
                        // editable while off.
                        _allParameters.SetReadOnlyForParameter("rpZJustification",
                            prtSender.GetValueBoolean());
                    }
                    catch
                    {
                    }


                }


                // The forward happens after all the rules above, so a listener sees the entries
                // already adjusted. For example, after AutoAllignCripplesWithStudsRule is switched
                // on, the nearest-stud entry is already cleared when the listener runs.
                if (PropertyChangedHandler != null)
                {
                    PropertyChangedHandler(sender, e);
                }


            }
        }

        #endregion

        #region INotifyPropertyChanged and IRuleParameterExtendedProvider implementation

        /// <summary>
        /// Always returns the localized caption, with "Modify Configuration Settings" as the text
        /// used when the string is unavailable. Assignments are ignored.
        /// </summary>
        public string GroupName
        {
            get
            {
                return Ac.Mui.Localization.GetString("globalCaptionModifyConfigurationSettings", "Modify Configuration Settings");
            }

            set
            {
            }
        }

        bool _isVisible = true;
        /// <summary>
        /// A plain flag excluded from XML serialization. Nothing in this class reads it; it is
        /// unrelated to the visibility of the entries.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                _isVisible = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region OVERRIDES
        /// <summary>
        /// Mirrors GroupName and is excluded from XML serialization. Assignments are ignored.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get
            {
                return GroupName;
            }

            set
            {
            }
        }

        #endregion

        #region  Properties


        public string DisplayName { get; set; }

        /// <summary>
        /// Starts as StudType.INVALID until a caller assigns it. Nothing else in this class reads
        /// it.
        /// </summary>
        StudType _studsType = StudType.INVALID;
        public StudType StudsType { get => _studsType; set => _studsType = value; }

        #endregion
        #region Helper methods

        /// <summary>
        /// Flips the visibility of a fixed set of entries together, using GetShowOrHide as the
        /// shared direction. The steel tool, siding configurations and the roof tool each add
        /// entries to the set. Any exception is swallowed, so entries set before the failure keep
        /// their new state.
        /// </summary>
        internal void ShowHideSettings()
        {
            try
            {
                var showOrHide = GetShowOrHide();
                SetVisibility("ruleDisallowJoins", showOrHide);
                SetVisibility("ruleCalculateDL", showOrHide);
                SetVisibility("instanceCutGroup_Rule", showOrHide);
                SetVisibility(nameof(ToolSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound), showOrHide);

                SetVisibility("ruleSpecialStudNumbering", showOrHide);
                SetVisibility("ruleNumberTopBottomPlates", showOrHide);
                SetVisibility("ruleMitterSideStudPlates", showOrHide);

                // For the steel tool, the new-algorithm group joins the toggle, which can make
                // visible a group that creation hid because the tool is not wood.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    SetVisibility("instanceNewAlgorithmFamingGroup", showOrHide);
                }

                // For siding, both the new-algorithm group and its enable switch join the toggle,
                // overriding the hidden state set for siding at creation.
                if (ConfigurationTypeUtils.IsSidingConfiguration(this._ct))
                {
                    SetVisibility("instanceNewAlgorithmFamingGroup", showOrHide);

                    SetVisibility("enableFormulasForWood", showOrHide);
                }

                // For the roof tool, the additional-formulas entry joins the toggle but keeps its
                // read-only state.
                if (GLOBAL_STATE.IsRoof())
                {
                    SetVisibility("UseAdditionalFormulasRoof", showOrHide);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the opposite of ruleDisallowJoins' current visibility, or true when that entry
        /// cannot be found. For example, with the entry hidden it returns true, and the next
        /// ShowHideSettings call shows everything in the set.
        /// </summary>
        private bool GetShowOrHide()
        {
            bool result = false;

            var firstProp = this._allParameters.FirstOrDefault(x => x.Name == "ruleDisallowJoins");
            if (firstProp != null)
            {
                result = !(firstProp.IsVisible);
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Looks in the flat list first and falls back to the group list. Since group entries are
        /// also copied into the flat list, the fallback only matters when the first lookup misses.
        /// Unknown names and exceptions are ignored.
        /// </summary>
        private void SetVisibility(string name, bool showOrHide)
        {
            try
            {
                var prpInstanceGroup = this._allParameters.FindParameter(name);


                if (prpInstanceGroup == null)
                {
                    prpInstanceGroup = this._instanceRuleParameters.FindParameter(name);
                }

                if (prpInstanceGroup != null)
                {
                    prpInstanceGroup.IsVisible = showOrHide;
                }
            }
            catch
            {

            }
        }
        #endregion

        #region STATIC Helpers

        /// <summary>
        /// Skips a null CommonFrameInfo or one without ToolsSettings. Otherwise it delegates to the
        /// settings' own compatibility check, and any exception from that check is swallowed.
        /// </summary>
        internal static void CheckAndFixToolSettingsCompatability(CommonFrameInfo commonFrameInfo)
        {
            try
            {
                if (commonFrameInfo == null ||
                    commonFrameInfo.ToolsSettings == null)
                {
                    return;
                }

                commonFrameInfo.ToolsSettings.CheckAndFixToolSettingsCompatability();
            }
            catch
            {

            }
        }
        #endregion



    }


}
