/*
 * Builds the editable rule-parameter rows for one nogging configuration and writes the edited
 * values back into the wrapped NoggingInfo. The constructor picks the tag and stud type from the
 * kind of nogging. CreateRuleParameters creates a fresh RuleParameters collection filled from the
 * NoggingInfo, and it subscribes PropertyChangedMy so that an edit to one row changes the
 * read-only state, visibility, captions or choices of the rows that depend on it.
 * UpdateFromRuleParameters parses each row back into its field. Most fields sit in their own try
 * block, so a missing or unparsable row leaves that field unchanged. CreateRuleParameters must run
 * before the update, the handler or Validate, because it sets _doc and creates the collection they
 * all use.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Ac.Mui;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;

using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.EventsHandlers;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel {
    /// <summary>
    /// View model for one nogging set. It pairs a NoggingInfo with the rule rows shown for it.
    /// Static helpers build or read single rows from any collection, so other view models can reuse
    /// them with their own NoggingInfo.
    /// </summary>
    public class NoggingInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged {

        /// <summary>
        /// Holds the configuration passed to CreateRuleParameters. GetInsertNoggingsCaption reads
        /// it, so that caption is only meaningful after CreateRuleParameters has run.
        /// </summary>
        [XmlIgnore]
        ConfigurationType configurationType;
        /// <summary>
        /// True only when CreateRuleParameters received StructuralMaterialType.Steel; every other
        /// material leaves it false.
        /// </summary>
        [XmlIgnore]
        public bool IsSteel;

        /// <summary>
        /// One-based position of this nogging set, used only to build the Roman suffix of the
        /// "Apply" caption. Index 1 produces no suffix.
        /// </summary>
        [XmlIgnore]
        public int Index = 1;

        /// <summary>
        /// The NoggingInfo that every row reads from and every update writes into. The constructor
        /// sets it, and GroupName depends on it.
        /// </summary>
        NoggingInfo _base;
        public NoggingInfo _base1 { get => _base; set => _base = value; }

        /// <summary>
        /// Replaced by a new collection on every CreateRuleParameters call. A reference kept from
        /// an earlier call stops receiving the rows and handlers of later calls.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        /// <summary>
        /// Set by CreateRuleParameters. PropertyChangedMy, Validate and the join-openings length
        /// row use it to convert lengths.
        /// </summary>
        Document _doc;
        /// <summary>
        /// Outside listener that PropertyChangedMy calls after its own handling. It is only called
        /// for senders that are RuleParameterExtended rows.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Two-column container used by custom nogging blocks. Each CreateRuleParameters call
        /// replaces it, and the call appends it as the last row unless it returns early for free
        /// vertical noggings.
        /// </summary>
        RuleParametersTwoColumnsGroup TwoColumnsParameters { get; set; } = new RuleParametersTwoColumnsGroup("", "");

        /// <summary>
        /// Defaults used when the constructor receives a TypeOfNogging other than the three kinds
        /// it maps explicitly.
        /// </summary>
        bool _isVisible = true;
        string tag = "Nogging";
        StudType _studsType = StudType.NoggingStud;

        /// <summary>
        /// Passed through to the extend-ends row when CreateRuleParameters adds that row.
        /// </summary>
        bool _extendEndsEnabled;
        /// <summary>
        /// Set from the argument of CreateRuleParameters. When true, base rows, rotate rules and
        /// cut rules are skipped, and the array, bay and limit groups go into TwoColumnsParameters
        /// instead of the flat list.
        /// </summary>
        bool _isCustomNoggingBlock;

        /// <summary>
        /// Stores the index and NoggingInfo and hands the filter and configuration to the base
        /// class. No rule rows exist until CreateRuleParameters is called.
        /// </summary>
        public NoggingInfoVM(NoggingInfo noggingInfo, ConfigurationType ct, TypeOfNogging typeOfNogging, int index, TypesFilter typesFilter, bool extendEndsEnabled) : base(noggingInfo, typesFilter, ct) {
            _extendEndsEnabled = extendEndsEnabled;
            Index = index;
            _base = noggingInfo;

            // Long noggings get tag "Nogging2". Vertical and free vertical noggings share the tag
            // "VerticalNogging" and differ only by stud type. Any other kind keeps "Nogging" and
            // NoggingStud.
            if (typeOfNogging == TypeOfNogging.LongNogging) {
                TAG = "Nogging2";
                StudsType = StudType.NoggingStud2;
            } else if(typeOfNogging == TypeOfNogging.VerticalNogging) {
                TAG = "VerticalNogging";
                StudsType = StudType.VerticalNoggingStud;
            } else if(typeOfNogging == TypeOfNogging.VerticalFreeNogging) {
                TAG = "VerticalNogging";
                StudsType = StudType.VerticalFreeNoggingStud;
            }
        }
        /// <summary>
        /// Rebuilds every row from _base in a fixed order: base rows, description, insert and
        /// alignment rows, rotate rows, extend ends, last-row cut, join and structural filters,
        /// short noggings, intersect resolution, cut types, diagonal placement, the two arrays,
        /// then the bay and limit groups. Free vertical noggings stop after the bays group. The
        /// handler is attached before any row is added, so later edits to any row reach
        /// PropertyChangedMy.
        /// </summary>
        public virtual void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache
            , ConfigurationType ct, StructuralMaterialType mt,bool isCustomNoggingBlock=false) {
            _isCustomNoggingBlock = isCustomNoggingBlock;
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            TwoColumnsParameters = new RuleParametersTwoColumnsGroup("", "");
            configurationType = ct;
            IsSteel = mt == StructuralMaterialType.Steel;

            // With weak events on, the handler is wrapped together with an action that removes it
            // from _ruleParameters.PropertyChanged. Otherwise a plain delegate is attached.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS) {
                _ruleParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy), h => { _ruleParameters.PropertyChanged -= h; })
                );
            } else {
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }

            RuleParameterExtended rp;

            // Custom nogging blocks skip the inherited rows built from the family filter, and the
            // depth-by-core visibility tweak that depends on them.
            if (!_isCustomNoggingBlock) {
                //create parameters

                bool applyRule = false;    //only when merge
                CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache
                    , GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false)
                    , useTypeFilterStrict: GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false)
                    );

                // The depth-by-core row is grouped under the NoggingInfo group name and shown only
                // for wood configurations. Any failure here is ignored so the rest of the rows
                // still get built.
                try {
                    _ruleParameters.SetVisibilityForParameter(_base.GroupName + "ruleDepthByCore", _base.IsWoodConfiguration());
                } catch { }
            }

            //rule insert noggings
            this.CreateRuleDescription();
            // Adds the insert toggle first. PropertyChangedMy later uses that toggle's value to
            // lock or unlock most other rows through SetReadOnly.
            this.CreateRuleInsertNoggings(ct, mt);

            if (!_isCustomNoggingBlock) {
                //rotate rules
                this.AddRotateRules(ct);
            }

            // The extend-ends row is added only when the stud type is none of these: free vertical
            // nogging, horizontal nogging or vertical nogging, as StudTypeUtilities classifies
            // them.
            if (!((StudsType == StudType.VerticalFreeNoggingStud) ||
                    (StudTypeUtilities.IsHorizontalNogging(StudsType)
                    || StudTypeUtilities.IsVerticalNogging(StudsType)))) {
                RuleParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsEnabled));
            }

            // Shown only for siding configurations, unless OPEN_ALL_TREE forces every row visible.
            rp = new RuleParameterExtended();
            rp.IsVisible = (configurationType.IsSidingConfiguration()) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            rp.Name = "ruleUseLastRow";
            rp.Caption = Ac.Mui.Localization.GetString("globalCaptionCutLastRow");
            rp.ValueString = Convert.ToString(_base.CutLastRow);
            rp.SetDataType(typeof(bool));
            RuleParameters.Add(rp);

            // Adds the join-type filter row to RuleParameters directly. The structural filter on
            // the next line is returned by a static helper and added here.
            this.AddFrameHostConnectionTypeFilterRule();

            RuleParameters.Add(CreateFrameHostStructuralFilterRule(_base));

            // Free vertical noggings get the "short nailers" caption for the same row name, so
            // reading the value back does not depend on the stud type.
            rp = new RuleParameterExtended();
            rp.Name = "ruleUseShortNoggings";
            rp.Caption = Localization.GetString("globalCaptionUseShortNoggings");
            if (StudsType == StudType.VerticalFreeNoggingStud) {
                rp.Caption = FramingLocalizationUtils.GetString("globalCaptionUseShortNailers");
            }
            rp.ValueString = Convert.ToString(_base.UseShortNoggings);
            rp.SetDataType(typeof(bool));
            RuleParameters.Add(rp);

            RuleParameters.Add(CreateDeleteIntersectedStudsRule());

            // Picks which caption set the cut-type lists use. Free vertical and vertical noggings
            // each get their own subtype, and every other stud type uses Default.
            BridgingCutTypeSubTypes bridgingCutSubType = BridgingCutTypeSubTypes.Default;
            if (StudsType == StudType.VerticalFreeNoggingStud) {
                bridgingCutSubType = BridgingCutTypeSubTypes.VerticalFreeNogging;
            }
            if (StudsType == StudType.VerticalNoggingStud) {
                bridgingCutSubType = BridgingCutTypeSubTypes.VerticalNogging;
            }

            // Both cut rows are omitted for custom blocks. When the rows are absent,
            // UpdateFromRuleParameters leaves CutType unchanged, and CutEndsType is not reset
            // because its fallback needs the row to exist.
            if (!isCustomNoggingBlock) {
                RuleParameters.Add(AddCutRule(bridgingCutSubType));
                RuleParameters.Add(AddCutEnsRule(bridgingCutSubType));
            }

            // Free vertical noggings end here with only the bays group. They get no diagonal row,
            // arrays, spacing, placement limits or TwoColumnsParameters.
            if (StudsType == StudType.VerticalFreeNoggingStud) {
                RuleParameterGroup inBayOnlyRulesGroup = CreateBaysGroupParameters(ct, false);
                RuleParameters.Add(inBayOnlyRulesGroup);
                return;
            }

            // The diagonal placement value is read later by PropertyChangedMy and
            // SetBayPossitionReadOnly to decide bay-position captions, choices and read-only
            // state.
            AddDiagonalNoggingPlacementTypeRule();

            //Array 1 & 2
            //This creates nested group 
            RuleParameterGroup rp1 = _base.Array1.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, lengthFormat, ct, "1");
            // The second array's row names end in "2", matching the "1"/"2" suffixes that
            // PropertyChangedMy and SetReadOnly use to tell the arrays apart.
            RuleParameterGroup rp2 = _base.Array2.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, lengthFormat, ct, "2");

            // Normal sets list both array groups in sequence. Custom blocks place array 1 and
            // array 2 side by side in the two columns.
            if (!isCustomNoggingBlock) {
                RuleParameters.Add(rp1);
                RuleParameters.Add(rp2);
            }else {
                TwoColumnsParameters.ColumnOne.Add(rp1);
                TwoColumnsParameters.ColumnTwo.Add(rp2);
            }
            // isShortNoggings is passed as false, so the spacing and offset-from-top rows built in
            // AddOtherRules are created hidden.
            AddOtherRules(doc, lengthFormat, ct, false);

            // Added for every set that reaches this line. For non-custom sets the columns hold
            // nothing from this method.
            RuleParameters.Add(TwoColumnsParameters);
        }

        /// <summary>
        /// Lists every BridgingCutType with a caption for the given subtype. For free vertical
        /// noggings, BridgingElementCutsOtherElements is left out, and a stored CutType with that
        /// value is reset to None before ValueString is read, so the selected value is always one
        /// of the listed keys.
        /// </summary>
        RuleParameterExtended AddCutRule(BridgingCutTypeSubTypes bridgingCutTypeSubType) {

            RuleParameterExtended rp = new RuleParameterExtended() { Name = "ruleArrayCutType", Caption = Localization.GetString("globalCaptionCutType") };

            foreach (BridgingCutType bct in Enum.GetValues(typeof(BridgingCutType))) {
                bool addValue = true;
                if (StudsType == StudType.VerticalFreeNoggingStud && bct == BridgingCutType.BridgingElementCutsOtherElements) {
                    addValue = false;
                }

                if (addValue) {
                    rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), bct), bct.GetCutTypeCaption(bridgingCutTypeSubType), "");
                } else {
                    if (_base.CutType == BridgingCutType.BridgingElementCutsOtherElements) {
                        _base.CutType = BridgingCutType.None;
                    }
                }
            }
            rp.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
            rp.SetDataType(typeof(string));
            return rp;
        }

        /// <summary>
        /// Offers only the resolve types that pass IsSupportedEnumForDeleteStudInVerticalNoggings.
        /// The row is always added but shown only for vertical noggings.
        /// </summary>
        RuleParameterExtended CreateDeleteIntersectedStudsRule() {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = "verticalNoggingIntersectsStudResolveType";
            rp.Caption = FramingLocalizationUtils.GetString("globalMessageVerticalNoggingIntersectsBoxResolveType");

            foreach (ElementIntersectsBoundingBoxResolveType e in Enum.GetValues(typeof(ElementIntersectsBoundingBoxResolveType))) {
                if (!e.IsSupportedEnumForDeleteStudInVerticalNoggings()) {
                    continue;
                }

                rp.AddKeyValue(Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), e), e.GetDescription(), "");
            }
            // Reads the stored resolve type by name. If that value was filtered out of the list,
            // the row still shows its name as the current value.
            rp.ValueString = Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType)
                , _base.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType);
            rp.SetDataType(typeof(string));
            rp.IsVisible = StudTypeUtilities.IsVerticalNogging(StudsType);
            return rp;
        }

        /// <summary>
        /// Same filtering and reset as AddCutRule, applied to CutEndsType. This row is also hidden
        /// for free vertical noggings unless OPEN_ALL_TREE is on.
        /// </summary>
        RuleParameterExtended AddCutEnsRule(BridgingCutTypeSubTypes bridgingCutTypeSubType) {
            RuleParameterExtended rp = new RuleParameterExtended() {
                IsVisible = StudsType != StudType.VerticalFreeNoggingStud || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                Name = "ruleArrayCutEndsType", Caption = Localization.GetString("globalCaptionCutEndsType")
            };

            foreach (BridgingCutType bct in Enum.GetValues(typeof(BridgingCutType))) {
                bool addValue = true;
                if (StudsType == StudType.VerticalFreeNoggingStud && bct == BridgingCutType.BridgingElementCutsOtherElements) {
                    addValue = false;
                }
                if (addValue) {
                    rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), bct), bct.GetCutTypeCaption(bridgingCutTypeSubType), "");
                } else {
                    if (_base.CutEndsType == BridgingCutType.BridgingElementCutsOtherElements) {
                        _base.CutEndsType = BridgingCutType.None;
                    }
                }
            }
            rp.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutEndsType);
            rp.SetDataType(typeof(string));
            return rp;
        }

        /// <summary>
        /// Shown only for single vertical noggings and editable only when the frame host is a wall
        /// frame. SetReadOnly keeps this rule by touching the row only for wall frames. Only join
        /// types passing IsValidNoggingsFilter are offered.
        /// </summary>
        void AddFrameHostConnectionTypeFilterRule() {
            RuleParameterExtended rp = new RuleParameterExtended() {
                Name = "ruleFrameHostJoinTypeFilter",
                Caption = Localization.GetString("globalCaptionrameHostJoinTypeFilter"),
                ValueString = Enum.GetName(typeof(WallJoinType), _base.FrameHostJoinTypeFilter),
                IsVisible = StudTypeUtilities.IsVerticalNoggingSingle(_base.StudsType),
                ReadOnly = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame,
            };
            rp.SetDataType(typeof(string));
            foreach (WallJoinType wjt in Enum.GetValues(typeof(WallJoinType))) {
                if (!wjt.IsValidNoggingsFilter()) {
                    continue;
                }
                rp.AddKeyValue(Enum.GetName(typeof(WallJoinType), wjt), wjt.GetCaption(), "");
            }
            RuleParameters.Add(rp);
        }

        /// <summary>
        /// Shown for horizontal noggings or under OPEN_ALL_TREE. Only placement types passing
        /// IsValidEnumValueForUI are offered, but ValueString is taken from the stored value
        /// unfiltered.
        /// </summary>
        void AddDiagonalNoggingPlacementTypeRule() {
            RuleParameterExtended rp = new RuleParameterExtended {
                Name = "ruleDiagonalNoggingPlacementType",
                Caption = Localization.GetString("globalCaptionrameDiagonalNoggingPlacementType"),
                ValueString = Enum.GetName(typeof(DiagonalNoggingPlacementType), _base.DiagonalSettings.PlacementType),
                IsVisible = StudTypeUtilities.IsHorizontalNogging(_base.StudsType) || GLOBAL_SETTINGS.OPEN_ALL_TREE
            };
            rp.SetDataType(typeof(string));

            foreach (DiagonalNoggingPlacementType nogginPlacementType in Enum.GetValues(typeof(DiagonalNoggingPlacementType))) {
                if (!nogginPlacementType.IsValidEnumValueForUI()) {
                    continue;
                }
                rp.AddKeyValue(Enum.GetName(typeof(DiagonalNoggingPlacementType), nogginPlacementType), nogginPlacementType.GetDescription(), "");
            }
            RuleParameters.Add(rp);
        }

        /// <summary>
        /// Static so other view models can build the same row from any NoggingInfo. It is hidden
        /// for single vertical noggings, the opposite of the join-type filter row, and every enum
        /// value is offered.
        /// </summary>
        public static RuleParameterExtended CreateFrameHostStructuralFilterRule(NoggingInfo noggingInfo) {
            RuleParameterExtended rp = new RuleParameterExtended() {
                Name = "ruleFrameHostStructuralFilter",
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameHostStructuralFilter"),
                ValueString = Enum.GetName(typeof(FrameHostStructuralFilter), noggingInfo.StructuralFilter),
                IsVisible = !StudTypeUtilities.IsVerticalNoggingSingle(noggingInfo.StudsType),
            };
            rp.SetDataType(typeof(string));
            foreach (FrameHostStructuralFilter sf in Enum.GetValues(typeof(FrameHostStructuralFilter))) {
                rp.AddKeyValue(Enum.GetName(typeof(FrameHostStructuralFilter), sf), sf.GetCaption(), "");
            }
            return rp;
        }

        /// <summary>
        /// Adds the spacing and offset-from-top rows directly. It then builds the bays and
        /// placement-limit groups, which go either into the flat list or into the two columns for
        /// custom blocks.
        /// </summary>
        void AddOtherRules(Document doc, string lengthFormat, ConfigurationType ct, bool isShortNoggings) {

            RuleParameterGroup baysGroup = CreateBaysGroupParameters(ct, isShortNoggings);

            // Spacing length row, converted with the document units and lengthFormat. It is
            // validated as positive here and checked again in Validate.
            RuleParameterExtended rp = new RuleParameterExtended(doc, "deltaY_Rule", Localization.GetString("globalCaptionSpacing")
                , UnitType.UT_Length, _base.DeltaY, lengthFormat, true, false, "") {
                IsVisible = isShortNoggings,
            };
            rp.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            RuleParameters.Add(rp);

            rp = new RuleParameterExtended();
            rp.IsVisible = isShortNoggings;
            rp.Name = "ruleNoggingsUseOffsetFroTP";
            rp.Caption = FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace");
            rp.ValueString = Convert.ToString(_base.UseOffsetForTP);
            rp.SetDataType(typeof(bool));
            RuleParameters.Add(rp);


            // Groups the limit mode, the from/to lengths, the opening-join distance and the three
            // cross-cripple toggles under one heading. SetPlacementLimitsReadOnly later toggles
            // the length rows by the selected limit mode.
            RuleParameterGroup placementLimitsGroup = new RuleParameterGroup("placementLimitGroup", Localization.GetString("globalNoggingPlacementLimits"));

            placementLimitsGroup.Add(CreateRuleNoggingPlacementLimits(_base.Limits));

            placementLimitsGroup.Add(CreateRuleNoggingPlacementLimitsFrom(doc, _base.Limits));
            placementLimitsGroup.Add(CreateRuleNoggingPlacementLimitsTo(doc, _base.Limits));
            // Uses the stored _doc, which CreateRuleParameters has already set to the same
            // document passed in as doc. The row is visible only for horizontal noggings.
            placementLimitsGroup.Add(

                RuleParameterExtended.CreateDoubleLengthParameter(
                    "JoinOpeningsIfDistanceLessThan",
                    FramingLocalizationUtils.GetString("labelJoinOpeningsWhenDistanceLess"),
                    _base.Limits.JoinOpeningsIfDistanceLessThan,
                    _doc,
                    StudTypeUtilities.IsHorizontalNogging(StudsType))
            );

            placementLimitsGroup.Add(CreateRuleCrossDiagonalCripple(_base, ct));
            placementLimitsGroup.Add(CreateRuleCrossVerticalCripple(_base));
            placementLimitsGroup.Add(CreateRuleCrossTopBottomSlopedStud(_base, ct));


            ParameterGroupVM parameterGroupVM = new ParameterGroupVM(CollectorUtils.GetElement(doc, _base.TypeUID));

            // Normal sets append the groups in sequence. Custom blocks put bays in column one and
            // placement limits in column two, under the arrays placed earlier.
            if (!_isCustomNoggingBlock) {
                RuleParameters.Add(baysGroup);
                RuleParameters.Add(placementLimitsGroup);
            }else {
                TwoColumnsParameters.ColumnOne.Add(baysGroup);
                TwoColumnsParameters.ColumnTwo.Add(placementLimitsGroup);
            }
        }

        /// <summary>
        /// Every bay row shares one visibility, which is false only for WoodLog configurations
        /// without OPEN_ALL_TREE. The bay count and start-index rows start read-only unless
        /// ForFirstAndLast is set.
        /// </summary>
        RuleParameterGroup CreateBaysGroupParameters(ConfigurationType ct, bool isShortNoggings) {
            bool isVisible = IsAlternatingAndBayVisible(isShortNoggings, ct);

            RuleParameterGroup baysGroup = new RuleParameterGroup("baysGroup", Localization.GetString("globalCaptioBays", "Bays"));

            RuleParameterExtended rule = new RuleParameterExtended {
                IsVisible = isVisible,
                Name = "ruleNoggingsFirstLast",
                Caption = Localization.GetString("globalCaptionFirstLastNogging"),
                ValueString = Convert.ToString(_base.ForFirstAndLast)
            };
            rule.SetDataType(typeof(bool));
            baysGroup.Add(rule);

            rule = new RuleParameterExtended {
                IsVisible = isVisible,
                Name = "ruleNoggingsExceptFirstLast",
                Caption = Localization.GetString("globalCaptionExceptFirstLastNogging"),
                ValueString = Convert.ToString(_base.ExceptFirstAndLast)
            };
            rule.SetDataType(typeof(bool));
            baysGroup.Add(rule);

            rule = new RuleParameterExtended {
                IsVisible = isVisible,
                ReadOnly = !_base.ForFirstAndLast,
                Name = "ruleNoggingsBayCount",
                Caption = Localization.GetString("globalCaptionBayCount"),
                ValueString = Convert.ToString(_base.NumberOfBays)
            };
            rule.SetDataType(typeof(int));
            baysGroup.Add(rule);

            rule = new RuleParameterExtended {
                IsVisible = isVisible,
                ReadOnly = !_base.ForFirstAndLast,
                Name = "ruleNoggingsBaysBegginsFromIndex",
                Caption = Localization.GetString("globalCaptionNoggingsBaysBegginsFromIndex"),
                ValueString = Convert.ToString(_base.StartBaysFromIndex),
            };
            rule.SetDataType(typeof(int));
            // The tooltip carries the range text "maximum100;minimum1" for the start index. No
            // check on those bounds is done in this class.
            rule.ToolTipDescription = "maximum100;minimum1";
            baysGroup.Add(rule);

            // The bay-position row starts read-only unless ForFirstAndLast is set. Any diagonal
            // placement other than None narrows its choices to those valid for diagonals.
            baysGroup.Add(CreateNoggingsBayPossitionRule(_base.BayPossition, isVisible, !_base.ForFirstAndLast, _base.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None));

            rule = new RuleParameterExtended {
                IsVisible = isVisible,
                Name = "ruleUseAlternating",
                Caption = Localization.GetString("globalUseAlternatingOffset"),
                ValueString = Convert.ToString(_base.UseAlternatingOffset)
            };
            rule.SetDataType(typeof(bool));
            baysGroup.Add(rule);

            return baysGroup;
        }

        /// <summary>
        /// Builds the same caption as CreateRuleInsertNoggings but uses the stored configuration
        /// and the global material. For example, Index 3 gives "Apply &lt;stud type name&gt; -
        /// III".
        /// </summary>
        public string GetInsertNoggingsCaption() {
            return "Apply " + StudTypeUtilities.GetEnumName(StudsType, configurationType, GLOBAL_STATE.GetCurrentStructuralMaterialType(), "") + GetRomanNumberFromIndex(Index);
        }

        /// <summary>
        /// Adds the insert toggle, then the align-with-base-point row, then rotateBySlope. The
        /// rotate row is built first but appended last.
        /// </summary>
        void CreateRuleInsertNoggings(ConfigurationType ct, StructuralMaterialType mt) {
            string captionInsertNoggings = "Apply " + StudTypeUtilities.GetEnumName(StudsType, ct, mt, "") + GetRomanNumberFromIndex(Index);

            RuleParameters.Add(CreateRuleInsertNoggings(_base, captionInsertNoggings));

            // Because && binds tighter than ||, the row is visible when (horizontal nogging and
            // not a wall frame) or when OPEN_ALL_TREE is on.
            RuleParameterExtended rp = new RuleParameterExtended() {
                Name = "rotateBySlope",
                Caption = Localization.GetString("globalCaptionRotateBySlope"),
                ValueString = Convert.ToString(_base.RotateBySlope),
                IsVisible = StudTypeUtilities.IsHorizontalNogging(_base.StudsType) && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame || GLOBAL_SETTINGS.OPEN_ALL_TREE
            };
            rp.SetDataType(typeof(bool));


            RuleParameterExtended rpit = RuleParameterExtended.CreateBooleanParameter("alignWithProjectBasePoint", FramingLocalizationUtils.GetString("globalCaptionAllignWithGrid"), _base.AlignWithProjectBasePoint, true);
            RuleParameters.Add(rpit);
            RuleParameters.Add(rp);
        }


        /// <summary>
        /// Free-text description row. UpdateFromRuleParameters reads it back with UpdateText,
        /// falling back to the current description.
        /// </summary>
        void CreateRuleDescription() {
            RuleParameterExtended rp = RuleParameterExtended.CreateTextAreaParameter(
                "Description",
                FramingLocalizationUtils.GetString("globalCaptionCustomJoinDescription"),
                _base.Description
                );
            RuleParameters.Add(rp);
        }

        /// <summary>
        /// Returns a " - " prefixed numeral only for numbers above 1. Index 1, 0 or negative gives
        /// an empty string.
        /// </summary>
        public string GetRomanNumberFromIndex(int number) {
            if(number > 1) {
                return " - " + IntegerToRomanConverter(number);
            }
            return string.Empty;
        }

        /// <summary>
        /// Greedy recursive conversion: each call takes the largest value from the descending table
        /// that fits and recurses on the remainder. For example, 1994 gives M (leaving 994), CM
        /// (94), XC (4), IV (0), so "MCMXCIV". Zero or negative input gives an empty string, and
        /// each full thousand adds another M and another recursion level.
        /// </summary>
        string IntegerToRomanConverter(int number) {
            if (number >= 1000) {
                return "M" + IntegerToRomanConverter(number - 1000);
            }

            if (number >= 900) {
                return "CM" + IntegerToRomanConverter(number - 900);
            }

            if (number >= 500) {
                return "D" + IntegerToRomanConverter(number - 500);
            }

            if (number >= 400) {
                return "CD" + IntegerToRomanConverter(number - 400);
            }

            if (number >= 100) {
                return "C" + IntegerToRomanConverter(number - 100);
            }

            if (number >= 90) {
                return "XC" + IntegerToRomanConverter(number - 90);
            }

            if (number >= 50) {
                return "L" + IntegerToRomanConverter(number - 50);
            }

            if (number >= 40) {
                return "XL" + IntegerToRomanConverter(number - 40);
            }

            if (number >= 10) {
                return "X" + IntegerToRomanConverter(number - 10);
            }

            if (number >= 9) {
                return "IX" + IntegerToRomanConverter(number - 9);
            }

            if (number >= 5) {
                return "V" + IntegerToRomanConverter(number - 5);
            }

            if (number >= 4) {
                return "IV" + IntegerToRomanConverter(number - 4);
            }

            if (number >= 1) {
                return "I" + IntegerToRomanConverter(number - 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Static row builder for the insert toggle. PropertyChangedMy matches this row by its
        /// name, "insertNoggings_Rule".
        /// </summary>
        public static RuleParameterExtended CreateRuleInsertNoggings(NoggingInfo noggingInfo, string caption) {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = "insertNoggings_Rule";
            rp.Caption = caption;
            rp.ValueString = Convert.ToString(noggingInfo.InsertNoggings);
            rp.SetDataType(typeof(bool));
            return rp;
        }

        /// <summary>
        /// Rotate90 is read-only only when the wood read-only flag is set and the configuration is
        /// not Wood. Rotate180 is read-only whenever that flag is set, whatever the configuration.
        /// </summary>
        void AddRotateRules(ConfigurationType ct) {
            // rotate type attribute
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.ReadOnly = (GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood);
            rp.Name = "ruleRotate90";
            rp.Caption = Localization.GetString("globalCaptionRotate90");
            rp.ValueString = Convert.ToString(_base.Rotate90);
            rp.SetDataType(typeof(bool));
            RuleParameters.Add(rp);

            // Rotate180 is hidden whenever all four hold together: a floor or roof host, the wood
            // tool, a siding configuration and a single vertical nogging. In that case even
            // OPEN_ALL_TREE does not show it.
            bool hideRotateIf180ForWoodNails = GLOBAL_STATE.IsFloorRoof()
                && GLOBAL_STATE.IsWoodTool()
                && ct.IsSidingConfiguration()
                && StudTypeUtilities.IsVerticalNoggingSingle(StudsType)
                ;

            rp = new RuleParameterExtended {
                IsVisible = !hideRotateIf180ForWoodNails && (GLOBAL_SETTINGS.IsRotate180Visible() || ct.IsHorizontalSidingConfiguration() || GLOBAL_SETTINGS.OPEN_ALL_TREE),
                ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                Name = "ruleRotate180",
                Caption = Localization.GetString("globalCaptionRotate180"),
                ValueString = Convert.ToString(_base.Rotate180)
            };
            rp.SetDataType(typeof(bool));
            RuleParameters.Add(rp);
        }

        /// <summary>
        /// The result depends only on the configuration and OPEN_ALL_TREE. isShortNoggings does not
        /// affect it.
        /// </summary>
        bool IsAlternatingAndBayVisible(bool isShortNoggings, ConfigurationType ct) {
            return ct != ConfigurationType.WoodLog || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Returns false for siding, WoodLog and Batting configurations unless OPEN_ALL_TREE is on.
        /// If a check throws, the catch falls through and the method returns true.
        /// </summary>
        static bool IsDiagonalVisible(ConfigurationType ct) {
            try {
                if (ct.IsSidingConfiguration() || ct == ConfigurationType.WoodLog) {
                    if(!GLOBAL_SETTINGS.OPEN_ALL_TREE) {
                        return false;
                    }
                }

                if (ct == ConfigurationType.Batting) {
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE) {
                        return false;
                    }
                }
            } catch { }
            return true;
        }

        /// <summary>
        /// Writes the rows back into _base, with the base-class rows first. Each field is read in
        /// its own try block because FindParameter can return null, and the resulting exception is
        /// swallowed, so an absent row leaves its field as it was. The order matters where fields
        /// depend on each other: CutType is parsed before CutEndsType can fall back to it.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc) {
            UpdateFromRuleParameters(_ruleParameters, doc, false);

            if(_base1 != null) {
                _base1.Description = _ruleParameters.UpdateText("Description", _base1.Description);
            }

            try {
                // The parsed cut type is copied to both arrays. If parsing fails, neither
                // _base.CutType nor the arrays change.
                _base.CutType = (BridgingCutType)(Enum.Parse(typeof(BridgingCutType), _ruleParameters.GetValueStringForParameter("ruleArrayCutType")));
                _base.Array1.CutType = _base.CutType;
                _base.Array2.CutType = _base.CutType;
            } catch { }

            // When the cut-ends row exists but its value does not parse, it falls back to the main
            // cut type rather than keeping its old value.
            try {
                _base.CutEndsType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.GetValueStringForParameter("ruleArrayCutEndsType"));
            } catch {
                if (_ruleParameters.FindParameter("ruleArrayCutEndsType") != null) {
                    _base.CutEndsType = _base.CutType;
                }
            }

            try {
                _base.FrameHostJoinTypeFilter = (WallJoinType)(Enum.Parse(typeof(WallJoinType), _ruleParameters.GetValueStringForParameter("ruleFrameHostJoinTypeFilter")));
            } catch { }

            // Static helpers are used so other view models can apply the same rows to their own
            // NoggingInfo.
            UpdateRuleFrameHostStructuralFilterRule(RuleParameters, _base);
            UpdateDiagonalNoggingPlacementTypRule(RuleParameters, _base);

            try {
                _base.CutLastRow = _ruleParameters.FindParameter("ruleUseLastRow").GetValueBoolean();
            } catch { }

            try {
                _base.UseShortNoggings = _ruleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean();
            } catch { }

            try {
                _base.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType
                    = (ElementIntersectsBoundingBoxResolveType)Enum.Parse(typeof(ElementIntersectsBoundingBoxResolveType)
                    , _ruleParameters.FindParameter("verticalNoggingIntersectsStudResolveType").GetValueString());

            } catch { }

            try {
                _base.UseOffsetForTP = _ruleParameters.FindParameter("ruleNoggingsUseOffsetFroTP").GetValueBoolean();
            } catch { }

            // Runs the base class's parameter-group update between the field reads. It does not
            // depend on the fields read before or after it here.
            CommonTypeInfoBaseVM.UpdateParameterGroup(_ruleParameters);

            try {
                _base.Rotate90 = _ruleParameters.FindParameter("ruleRotate90").GetValueBoolean();
            } catch { }

            try {
                // The current DeltaY is passed as the fallback, so a value that cannot be
                // converted keeps the old spacing.
                _base.DeltaY = RuleParameters.FindParameter("deltaY_Rule").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.DeltaY);
            } catch { }

            //Placement Limits
            UpdateRuleNoggingPlacementLimits(RuleParameters, _base.Limits);
            // Unlike the limit mode, these length updates keep the old values when their rows are
            // missing or fail.
            UpdateRuleNoggingPlacementLimitsFrom(RuleParameters, doc, _base.Limits);
            UpdateRuleNoggingPlacementLimitsTo(RuleParameters, doc, _base.Limits);

            // Both arrays share one try block, so if Array1 throws, Array2 is not updated in that
            // pass.
            try {
                _base.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
                _base.Array2.UpdateFromRuleParameters(RuleParameters, doc, "2");
            } catch { }

            try {
                _base.InsertNoggings = _ruleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean();
            } catch { }

            try {
                _base.CutBracing = _ruleParameters.FindParameter("cutBracing_Rule").GetValueBoolean();
            } catch { }

            try {
                _base.RotateBySlope = _ruleParameters.FindParameter("rotateBySlope").GetValueBoolean();
            } catch { }

            try {
                _base.AlignWithProjectBasePoint = _ruleParameters.FindParameter("alignWithProjectBasePoint").GetValueBoolean();
            } catch { }

            UpdateRuleCrossDiagonalCripple(_base, RuleParameters);
            UpdateRuleCrossVerticalCripple(_base, RuleParameters);
            UpdateRuleCrossTopBottomSlopedStud(_base, RuleParameters);

            try {
                _base.Rotate180 = _ruleParameters.FindParameter("ruleRotate180").GetValueBoolean();
            } catch { }



            try {
                _base.UseAlternatingOffset = _ruleParameters.FindParameter("ruleUseAlternating").GetValueBoolean();
            } catch { }

            try {
                _base.ForFirstAndLast = _ruleParameters.FindParameter("ruleNoggingsFirstLast").GetValueBoolean();
            } catch { }

            try {
                _base.ExceptFirstAndLast = _ruleParameters.FindParameter("ruleNoggingsExceptFirstLast").GetValueBoolean();
            } catch { }

            try {
                _base.NumberOfBays = _ruleParameters.FindParameter("ruleNoggingsBayCount").GetValueInteger(_base.NumberOfBays);
            } catch { }

            try {
                _base.StartBaysFromIndex = _ruleParameters.FindParameter("ruleNoggingsBaysBegginsFromIndex").GetValueInteger(_base.StartBaysFromIndex);
            } catch { }

            // A missing or unparsable bay-position row leaves BayPossition unchanged, because the
            // parse error is swallowed.
            UpdateNoggingsBayPossitionRule(_base, _ruleParameters);
        }


        /// <summary>
        /// Parses the structural filter row by enum name. Any failure, including a missing row,
        /// keeps the previous filter.
        /// </summary>
        public static void UpdateRuleFrameHostStructuralFilterRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo noggingInfo) {
            try {
                noggingInfo.StructuralFilter = (FrameHostStructuralFilter)(Enum.Parse(typeof(FrameHostStructuralFilter), ruleParameters.FindParameter("ruleFrameHostStructuralFilter").GetValueString()));
            } catch { }
        }

        /// <summary>
        /// Reads the placement type with the stored value as fallback. Exceptions are swallowed, so
        /// the stored value survives a failure.
        /// </summary>
        public static void UpdateDiagonalNoggingPlacementTypRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo noggingInfo) {
            try {
                noggingInfo.DiagonalSettings.PlacementType = ruleParameters.UpdateEnum<DiagonalNoggingPlacementType>("ruleDiagonalNoggingPlacementType", noggingInfo.DiagonalSettings.PlacementType);
            } catch { }
        }

        /// <summary>
        /// Reads the currently selected placement type from the rows, falling back to the stored
        /// one, without writing it into _base. The handlers use it to react to choices made before
        /// any update.
        /// </summary>
        DiagonalNoggingPlacementType GetDiagonalSettingsPlacementType(ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            return ruleParameters.UpdateEnum("ruleDiagonalNoggingPlacementType", _base.DiagonalSettings.PlacementType);
        }


        /// <summary>
        /// The cross-cripple and cross-top readers below each copy one boolean row into NoggingInfo
        /// and keep the old value on any failure.
        /// </summary>
        public static void UpdateRuleCrossTopBottomSlopedStud(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            try {
                nogginInfo.CrossTopBottomToStud = ruleParameters.FindParameter("ruleCrossTopToStud").GetValueBoolean();
            } catch { }
        }


        public static void UpdateRuleCrossVerticalCripple(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            try {
                nogginInfo.CrossVerticalCrippleStuds = ruleParameters.FindParameter("ruleCrossVerticalCripple").GetValueBoolean();
            } catch { }
        }

        public static void UpdateRuleCrossDiagonalCripple(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            try {
                nogginInfo.CrossDiagonalCrippleStuds = ruleParameters.FindParameter("ruleCrossDiagonalCripple").GetValueBoolean();
            } catch { }
        }

        /// <summary>
        /// When the limit-mode row is absent, GetNoggingPlacementLimits returns All, so
        /// PlacementLimits is set to All rather than kept. Only an unparsable value keeps the old
        /// mode.
        /// </summary>
        public static void UpdateRuleNoggingPlacementLimits(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingLimits limits) {
            try {
                limits.PlacementLimits = GetNoggingPlacementLimits(ruleParameters);
            } catch { }
        }

        public static void UpdateRuleNoggingPlacementLimitsFrom(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, NoggingLimits limits) {
            try {
                limits.AllowedLengthFrom = ruleParameters.FindParameter("limitsAllowedLengthFrom").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, limits.AllowedLengthFrom);
            } catch { }
        }

        /// <summary>
        /// Updates the opening-join distance before AllowedLengthTo in one try block. If the first
        /// update throws, the second is skipped.
        /// </summary>
        public static void UpdateRuleNoggingPlacementLimitsTo(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, NoggingLimits limits) {
            try {

                limits.JoinOpeningsIfDistanceLessThan = ruleParameters.UpdateDoubleLength("JoinOpeningsIfDistanceLessThan", doc, limits.JoinOpeningsIfDistanceLessThan);
                limits.AllowedLengthTo = ruleParameters.FindParameter("limitsAllowedLengthTo").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, limits.AllowedLengthTo);
            } catch { }
        }

        /// <summary>
        /// A missing row yields All. A row whose value is not a valid enum name throws, and the
        /// callers catch that.
        /// </summary>
        public static NoggingPlacementLimits GetNoggingPlacementLimits(ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            RuleParameterExtended rp = ruleParameters.FindParameter("ruleNoggingPlacementLimits");
            if (rp != null) {
                return (NoggingPlacementLimits)(Enum.Parse(typeof(NoggingPlacementLimits), rp.GetValueString()));
            }
            return NoggingPlacementLimits.All;
        }

        /// <summary>
        /// Static so the handler can rebuild the choice list. The isDiagonal flag filters values
        /// through IsValid, and PropertyChangedMy copies only KeyValues from the row it builds, so
        /// the first argument does not matter there.
        /// </summary>
        public static RuleParameterExtended CreateNoggingsBayPossitionRule(BaysPossitionType baysPossitionType, bool isVisible, bool isReadOnly, bool isDiagonal) {

            RuleParameterExtended rp = new RuleParameterExtended() {
                Name = "ruleNoggingsBayPossition",
                Caption = Localization.GetString("globalCaptionrameNoggingBayPossition"),
                ValueString = Enum.GetName(typeof(BaysPossitionType), baysPossitionType),
                IsVisible = isVisible,
                ReadOnly = isReadOnly
            };
            rp.SetDataType(typeof(string));

            foreach (BaysPossitionType bpt in Enum.GetValues(typeof(BaysPossitionType))) {
                if (!bpt.IsValid(isDiagonal)) {
                    continue;
                }
                rp.AddKeyValue(Enum.GetName(typeof(BaysPossitionType), bpt), bpt.GetDescription(), "");
            }

            return rp;
        }

        public static void UpdateNoggingsBayPossitionRule(NoggingInfo info, ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            try {
                info.BayPossition = GetBayPositionType(ruleParameters);
            } catch { }
        }

        /// <summary>
        /// Throws when the row is missing or its value does not parse.
        /// UpdateNoggingsBayPossitionRule catches this, but PropertyChangedMy calls it without a
        /// try.
        /// </summary>
        static BaysPossitionType GetBayPositionType(ObservableCollectionEx<RuleParameterExtended> ruleParameters) {
            return
                (BaysPossitionType)
                (Enum.Parse(typeof(BaysPossitionType), ruleParameters.FindParameter("ruleNoggingsBayPossition").GetValueString()));
        }

        public static RuleParameterExtended CreateRuleCrossTopBottomSlopedStud(NoggingInfo noggingInfo, ConfigurationType ct) {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = "ruleCrossTopToStud";
            rp.Caption = FramingLocalizationUtils.GetString("globalCaptionCrossTopToStud");
            rp.ValueString = Convert.ToString(noggingInfo.CrossTopBottomToStud);
            rp.SetDataType(typeof(bool));
            return rp;
        }

        public static RuleParameterExtended CreateRuleCrossVerticalCripple(NoggingInfo noggingInfo) {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = "ruleCrossVerticalCripple";
            rp.Caption = FramingLocalizationUtils.GetString("globalCaptionCrossVerticalCripple");
            rp.ValueString = Convert.ToString(noggingInfo.CrossVerticalCrippleStuds);
            rp.SetDataType(typeof(bool));
            return rp;
        }

        /// <summary>
        /// Hidden for vertical noggings. The other two cross rows in the limits group have no
        /// visibility rule here.
        /// </summary>
        public static RuleParameterExtended CreateRuleCrossDiagonalCripple(NoggingInfo noggingInfo, ConfigurationType ct) {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.IsVisible = !StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType);
            rp.Name = "ruleCrossDiagonalCripple";
            rp.Caption = FramingLocalizationUtils.GetString("globalCaptionCrossDiagonalCripple");
            rp.ValueString = Convert.ToString(noggingInfo.CrossDiagonalCrippleStuds);
            rp.SetDataType(typeof(bool));
            return rp;
        }

        /// <summary>
        /// An empty length format is passed to both from/to length rows. SetPlacementLimitsReadOnly
        /// controls whether they can be edited.
        /// </summary>
        public static RuleParameterExtended CreateRuleNoggingPlacementLimitsTo(Document doc, NoggingLimits limits) {
            string lengthFormat = "";
            RuleParameterExtended rp = new RuleParameterExtended(doc, "limitsAllowedLengthTo", Localization.GetString("globalCaptionLengthAllowedTo")
                , UnitType.UT_Length, limits.AllowedLengthTo, lengthFormat, true, false, "");
            rp.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            return rp;
        }

        public static RuleParameterExtended CreateRuleNoggingPlacementLimitsFrom(Document doc, NoggingLimits limits) {
            string lengthFormat = "";
            RuleParameterExtended rp = new RuleParameterExtended(doc, "limitsAllowedLengthFrom", Localization.GetString("globalCaptionLengthAllowedFrom")
                , UnitType.UT_Length, limits.AllowedLengthFrom, lengthFormat, true, false, "");
            rp.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            return rp;
        }

        /// <summary>
        /// Offers every NoggingPlacementLimits value. GetNoggingPlacementLimits reads the selection
        /// back by enum name.
        /// </summary>
        public static RuleParameterExtended CreateRuleNoggingPlacementLimits(NoggingLimits limits) {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = "ruleNoggingPlacementLimits";
            rp.Caption = Localization.GetString("globalNoggingPlacementLimits");
            foreach (NoggingPlacementLimits limit in Enum.GetValues(typeof(NoggingPlacementLimits))) {
                rp.AddKeyValue(Enum.GetName(typeof(NoggingPlacementLimits), limit), NoggingPlacementLimitsUtils.GetCaption(limit), "");
            }
            rp.ValueString = Enum.GetName(typeof(NoggingPlacementLimits), limits.PlacementLimits);
            rp.SetDataType(typeof(string));
            return rp;
        }

        /// <summary>
        /// Central change handler for every row. It first lets the base class react, then applies
        /// dependencies by the changed row's name, then forwards the event to
        /// PropertyChangedHandler. A sender that is not a RuleParameterExtended is ignored and not
        /// forwarded.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e) {
            RuleParameterExtended rp = sender as RuleParameterExtended;
            if (rp != null) {
                base.PropertyChanged(rp, _doc, RuleParameters);

                //handling native events
                if (rp.Name == "insertNoggings_Rule") {
                    // Turning the insert toggle off locks almost every row of this set. Turning it
                    // on unlocks them, subject to each row's own conditions in SetReadOnly.
                    SetReadOnly(GroupName, !rp.GetValueBoolean());
                } else if(rp.Name == "rotateBySlope") {
                    RemoveAddHorizontallyOptionToOffsetCalculationType(RuleParameters, rp.GetValueBoolean());
                } else if (rp.Name == "ruleDiagonalNoggingPlacementType") {
                    RuleParameterExtended rpAddParam = RuleParameters.FindParameter("ruleNoggingsBayPossition");
                    if (rpAddParam != null) {
                        // OnlySloped gets the diagonal caption. Every other placement type
                        // restores the standard caption.
                        if (GetDiagonalSettingsPlacementType(RuleParameters) == DiagonalNoggingPlacementType.OnlySloped) {
                            rpAddParam.Caption = Localization.GetString("globalCaptionrameNoggingBayPossitionDiagonalNoggings");
                        } else {
                            rpAddParam.Caption = Localization.GetString("globalCaptionrameNoggingBayPossition");
                        }

                        // With any diagonal placement, an L-connection bay position is no longer
                        // offered, so the list is narrowed and the value is forced to BothSides.
                        // With None, the full list returns and the current value is kept, or set
                        // to BothSides when blank.
                        if (GetDiagonalSettingsPlacementType(RuleParameters) != DiagonalNoggingPlacementType.None) {
                            if (GetBayPositionType(RuleParameters).IsLConnection()) {
                                rpAddParam.KeyValues = CreateNoggingsBayPossitionRule(BaysPossitionType.StartSide, true, false, true).KeyValues;
                                rpAddParam.ValueString = Enum.GetName(typeof(BaysPossitionType), BaysPossitionType.BothSides);
                            }
                        } else {
                            string currValue = rpAddParam.ValueString;
                            rpAddParam.KeyValues = CreateNoggingsBayPossitionRule(BaysPossitionType.StartSide, true, false, false).KeyValues;
                            if (!String.IsNullOrWhiteSpace(currValue)) {
                                rpAddParam.ValueString = currValue;
                            } else {
                                rpAddParam.ValueString = Enum.GetName(typeof(BaysPossitionType), BaysPossitionType.BothSides);
                            }
                        }
                    }
                    // Recomputes bay-position locking only while noggings are inserted. When the
                    // except row exists, the second call wins, so the position stays editable if
                    // either first/last or except-first/last is on, or always under OnlySloped.
                    if (RuleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean()) {
                        RuleParameterExtended rpBayPosition = RuleParameters.FindParameter("ruleNoggingsFirstLast");

                        if (rpBayPosition != null) {
                            SetBayPossitionReadOnly(!rpBayPosition.GetValueBoolean());
                            RuleParameterExtended rpExceptedBayPosition = RuleParameters.FindParameter("ruleNoggingsExceptFirstLast");
                            if (rpExceptedBayPosition != null) {
                                SetBayPossitionReadOnly(!rpBayPosition.GetValueBoolean() && !rpExceptedBayPosition.GetValueBoolean());
                            }
                        }
                    }
                } else if (rp.Name == "ruleNoggingsFirstLast") {
                    // First/last and except-first/last are kept mutually exclusive. When both end
                    // up true, except is cleared. The bay count and position are locked only when
                    // both are off.
                    try {
                        RuleParameters.FindParameter("ruleNoggingsBayCount").ReadOnly = !rp.GetValueBoolean();
                        SetBayPossitionReadOnly(rp.GetValueBoolean());

                        RuleParameterExtended rpExceptedBayPosition = RuleParameters.FindParameter("ruleNoggingsExceptFirstLast");
                        if (rpExceptedBayPosition != null) {
                            RuleParameters.FindParameter("ruleNoggingsBayCount").ReadOnly = !rp.GetValueBoolean() && !rpExceptedBayPosition.GetValueBoolean();
                            SetBayPossitionReadOnly(!rp.GetValueBoolean() && !rpExceptedBayPosition.GetValueBoolean());
                            if (rp.GetValueBoolean() && rpExceptedBayPosition.GetValueBoolean()) {
                                rpExceptedBayPosition.ValueString = "False";
                            }
                        }
                    } catch { };
                } else if (rp.Name == "ruleNoggingsExceptFirstLast") {
                    // Mirror of the first/last branch. When both toggles are true, first/last is
                    // cleared, and the count and position lock only when both are off.
                    RuleParameters.FindParameter("ruleNoggingsBayCount").ReadOnly = !rp.GetValueBoolean();
                    SetBayPossitionReadOnly(!rp.GetValueBoolean());

                    RuleParameterExtended rpStartEnd = RuleParameters.FindParameter("ruleNoggingsFirstLast");

                    if (rpStartEnd != null) {
                        RuleParameters.FindParameter("ruleNoggingsBayCount").ReadOnly = !rp.GetValueBoolean() && !rpStartEnd.GetValueBoolean();
                        SetBayPossitionReadOnly(!rp.GetValueBoolean() && !rpStartEnd.GetValueBoolean());
                        if (rp.GetValueBoolean() && rpStartEnd.GetValueBoolean()) {
                            rpStartEnd.ValueString = "False";
                        }
                    }
                } else if (rp.Name == "ruleUseShortNoggings") {
                    // Turning short noggings on makes alternating and the bay rows follow the
                    // insert toggle. Turning it off clears alternating and locks it. The bay rows
                    // are also locked and cleared unless long-nogging bays are enabled, in which
                    // case they follow the insert toggle.
                    try {
                        if (RuleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean()) {
                            RuleParameterExtended rpInsert = RuleParameters.FindParameter("insertNoggings_Rule");
                            if (rpInsert != null) {
                                bool isReadonly = !rpInsert.GetValueBoolean();
                                RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", isReadonly);
                                SetBayReadonly(isReadonly);
                            }
                        } else {
                            RuleParameters.SetValueStringForParameter("ruleUseAlternating", false.ToString());
                            RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", true);
                            if (!LongBayCountManager.UseLongNoggingBays) {
                                SetBayReadonly(true);
                                RuleParameters.SetValueStringForParameter("ruleNoggingsFirstLast", false.ToString());
                                RuleParameters.SetValueStringForParameter("ruleNoggingsExceptFirstLast", false.ToString());
                            } else {
                                SetBayReadonly(!RuleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean());
                            }
                        }
                    } catch { }
                } else if (rp.Name == "ruleArrayType1") {
                    string index = "1";
                    ArrayTypeChanged(index);
                } else if (rp.Name == "ruleArrayType2") {
                    string index = "2";
                    ArrayTypeChanged(index);
                } else if (rp.Name == "rpAttachToTopBottomPlate1") {
                    string index = "1";
                    AttachToTopBottomPlateChanged(index);
                } else if (rp.Name == "rpAttachToTopBottomPlate2") {
                    string index = "2";
                    AttachToTopBottomPlateChanged(index);
                } else if(rp.Name == "AsStudSpacingAndOffset1") {
                    string index = "1";
                    AsStudSpacingAndOffsetChanged(rp, index);
                } else if(rp.Name == "AsStudSpacingAndOffset2") {
                    string index = "2";
                    AsStudSpacingAndOffsetChanged(rp, index);
                }else if(rp.Name == "ruleNoggingPlacementLimits") {
                    try {
                        SetPlacementLimitsReadOnly(!RuleParameters.UpdateBoolean("insertNoggings_Rule", false));
                    }catch { }
                }

                //Handling base events
                if (PropertyChangedHandler != null) {
                    PropertyChangedHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// Locks or unlocks both bay toggles, the bay count, and the position and start-index rows
        /// together.
        /// </summary>
        protected void SetBayReadonly(bool readOnly) {
            RuleParameters.SetReadOnlyForParameter("ruleNoggingsFirstLast", readOnly);
            RuleParameters.SetReadOnlyForParameter("ruleNoggingsExceptFirstLast", readOnly);
            SetBayPossitionReadOnly(readOnly);
            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayCount", readOnly);
        }

        /// <summary>
        /// A request to lock is overridden for OnlySloped diagonal placement. For example, readOnly
        /// true with OnlySloped becomes false, so position and start index stay editable. A request
        /// to unlock is never turned into a lock.
        /// </summary>
        void SetBayPossitionReadOnly(bool readOnly) {
            if (readOnly) {
                readOnly = !(GetDiagonalSettingsPlacementType(RuleParameters) == DiagonalNoggingPlacementType.OnlySloped);
            }

            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayPossition", readOnly);
            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBaysBegginsFromIndex", readOnly);
        }


        /// <summary>
        /// Looks up the offset-calculation rows of arrays 1 and 2 by suffix and passes each to the
        /// per-row overload. Lookup failures are swallowed.
        /// </summary>
        public static void RemoveAddHorizontallyOptionToOffsetCalculationType(ObservableCollectionEx<RuleParameterExtended> RuleParameters, bool rotateBySlope) {
            try {
                var offsetCalcType1 = RuleParameters.FindParameter("OffsetCalculationType1");
                RemoveAddHorizontallyOptionToOffsetCalculationType(rotateBySlope, offsetCalcType1);
                var offsetCalcType2 = RuleParameters.FindParameter("OffsetCalculationType2");
                RemoveAddHorizontallyOptionToOffsetCalculationType(rotateBySlope, offsetCalcType2);
            } catch {
            }
        }

        static void RemoveAddHorizontallyOptionToOffsetCalculationType(bool rotateBySlope, RuleParameterExtended rpOffsetCalculationType) {
        }

        /// <summary>
        /// Array type None locks all of that array's rows. The offset-calculation and
        /// measurement-level rows are also locked when the stud type always requires it. The attach
        /// and as-stud rows are then adjusted, and the offset caption is chosen by direction, with
        /// separate captions for vertical noggings.
        /// </summary>
        void ArrayTypeChanged(string index) {
            try {
                ArrayFromTopBottom arrayOffsetTogethereDirection = (ArrayFromTopBottom)(Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType" + index).GetValueString()));

                bool readOnly = arrayOffsetTogethereDirection == ArrayFromTopBottom.None;

                RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleArraySpacing" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleArrayNumber" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("OffsetCalculationType" + index, readOnly || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(_studsType));
                RuleParameters.SetReadOnlyForParameter("OffsetMeasurementLevel" + index, readOnly || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(_studsType));
                RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleFrameSide" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("AsStudSpacingAndOffset" + index, readOnly);
                RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset" + index, readOnly);

                AttachToTopBottomPlateChanged(index, arrayOffsetTogethereDirection, readOnly);
                AsStudSpacingAndOffsetChanged(index, arrayOffsetTogethereDirection, readOnly);

                if (arrayOffsetTogethereDirection == ArrayFromTopBottom.FromTop) {
                    string captionString = FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace");
                    if(StudTypeUtilities.IsVerticalNogging(StudsType)) {
                        captionString = Localization.GetString("globalCaptionOffsetFromTopFaceVertical"); ;
                    }
                    RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, captionString);
                } else if (arrayOffsetTogethereDirection == ArrayFromTopBottom.FromBottom) {
                    string captionString = FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFace");
                    if (StudTypeUtilities.IsVerticalNogging(StudsType)) {
                        captionString = Localization.GetString("globalCaptionOffsetFromBottomFaceVertical"); ;
                    }
                    RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, captionString);
                } else if (arrayOffsetTogethereDirection == ArrayFromTopBottom.FromMiddle) {
                    RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, FramingLocalizationUtils.GetString("globalCaptionOffsetFromCenterOfFrame"));
                } else {
                    RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, Localization.GetString("globalCaptonOffset"));
                }
            } catch { }
        }

        /// <summary>
        /// Attach-to-plate is shown only for top or bottom arrays of non-vertical noggings, and its
        /// caption names the matching plate. When the array is editable and attach is checked, the
        /// offset row is locked.
        /// </summary>
        void AttachToTopBottomPlateChanged(string index, ArrayFromTopBottom arrayDirection, bool readOnly) {

            if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom()) {
                RuleParameters.SetVisibilityForParameter("rpAttachToTopBottomPlate" + index, !StudTypeUtilities.IsVerticalNogging(StudsType));
                if (!readOnly) {
                    RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index
                        , RuleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + index, false));
                }
                if (arrayDirection.IsFromTop()) {
                    RuleParameters.SetCaptionForParameter("rpAttachToTopBottomPlate" + index, FramingLocalizationUtils.GetString("globalCaptionAttachToTopPlate"));
                } else {
                    RuleParameters.SetCaptionForParameter("rpAttachToTopBottomPlate" + index, FramingLocalizationUtils.GetString("globalCaptionAttachToBottomPlate"));
                }

            } else {
                RuleParameters.SetVisibilityForParameter("rpAttachToTopBottomPlate" + index, false);
                if (!readOnly) {
                    RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index, false);
                }
            }
        }

        /// <summary>
        /// The as-stud and side-offset rows are shown only for single vertical noggings with a top
        /// or bottom array. Every other case hides both.
        /// </summary>
        void AsStudSpacingAndOffsetChanged(string index, ArrayFromTopBottom arrayDirection, bool readOnly) {
            if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom()) {
                RuleParameters.SetVisibilityForParameter("AsStudSpacingAndOffset" + index, StudTypeUtilities.IsVerticalNoggingSingle(StudsType));
                RuleParameters.SetVisibilityForParameter("AttachToSideAdditionalOffset" + index, StudTypeUtilities.IsVerticalNoggingSingle(StudsType));
            } else {
                RuleParameters.SetVisibilityForParameter("AsStudSpacingAndOffset" + index, false);
                RuleParameters.SetVisibilityForParameter("AttachToSideAdditionalOffset" + index, false);
            }
        }

        /// <summary>
        /// Skips when insert is explicitly off. A missing insert row gives null, which is not equal
        /// to false, so the method continues. For a top or bottom array, the offset is locked
        /// exactly when attach-to-plate is checked.
        /// </summary>
        void AttachToTopBottomPlateChanged(string index) {
            try {
                if(_ruleParameters.FindParameter("insertNoggings_Rule")?.GetValueBoolean() == false) {
                    return;
                }
                ArrayFromTopBottom arrayDirection = (ArrayFromTopBottom)(Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType" + index).GetValueString()));

                bool readOnly = arrayDirection == ArrayFromTopBottom.None;

                if (!readOnly) {
                    if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom()) {
                        if (!readOnly) {
                            RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index
                                , RuleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + index, false));
                        }
                    } else {
                        RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index, false);
                    }
                }
            } catch { }
        }

        /// <summary>
        /// The extra side offset can be edited only while as-stud spacing is checked. This is also
        /// skipped when insert is explicitly off.
        /// </summary>
        void AsStudSpacingAndOffsetChanged(RuleParameterExtended rp, string index) {
            try {
                if (_ruleParameters.FindParameter("insertNoggings_Rule")?.GetValueBoolean() == false) {
                    return;
                }
                RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset" + index, !rp.GetValueBoolean());
            } catch { }
        }

        /// <summary>
        /// Locks or unlocks every dependent row for the insert toggle. Unlocking does not open
        /// everything: array rows stay locked when their array type is None, alternating stays
        /// locked without short noggings, and bay rows follow their own toggles. The inner try
        /// means a failure among the array rows skips the rest of them but not the rows after it.
        /// </summary>
        public void SetReadOnly(string group, bool readOnly) {
            try {
                try {
                    // Both this view model's group name and the NoggingInfo's are used. GroupName
                    // reads _base.GroupName, so both calls target the same row.
                    RuleParameters.SetReadOnlyForParameter(GroupName + "rpExtendEnds", readOnly);
                    RuleParameters.SetReadOnlyForParameter(_base.GroupName + "rpExtendEnds", readOnly);
                    RuleParameters.SetReadOnlyForParameter(GroupName + "ruleDepthByCore", readOnly);
                    RuleParameters.SetReadOnlyForParameter(_base.GroupName + "ruleDepthByCore", readOnly);

                    SetPlacementLimitsReadOnly(readOnly);

                    bool isReadOnlyTopPlate1 = true;
                    RuleParameterExtended arrayType1Rule = _ruleParameters.FindParameter("ruleArrayType1");
                    if (arrayType1Rule != null) {
                        ArrayFromTopBottom arrayOffsetTogethereDirection1 = (ArrayFromTopBottom)(Enum.Parse(typeof(ArrayFromTopBottom), arrayType1Rule.GetValueString()));
                        isReadOnlyTopPlate1 = arrayOffsetTogethereDirection1 == ArrayFromTopBottom.None;
                    }

                    // Locking overrides the array-type check, so every array row is locked even
                    // for arrays whose type is not None.
                    if (readOnly) {
                        isReadOnlyTopPlate1 = readOnly;
                    }

                    RuleParameters.SetReadOnlyForParameter("ruleArrayType1", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("OffsetCalculationType1", isReadOnlyTopPlate1 || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(_studsType));
                    RuleParameters.SetReadOnlyForParameter("OffsetMeasurementLevel1", isReadOnlyTopPlate1 || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(_studsType));
                    RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleFrameSide1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("ruleApplyOffVerticallyForSlopedFrames1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate1", isReadOnlyTopPlate1);
                    RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset1", isReadOnlyTopPlate1);



                    bool isReadOnlyTopPlate2 = true;
                    RuleParameterExtended arrayType2Rule = _ruleParameters.FindParameter("ruleArrayType2");
                    if (arrayType2Rule != null) {
                        ArrayFromTopBottom arrayOffsetTogethereDirection2 = (ArrayFromTopBottom)(Enum.Parse(typeof(ArrayFromTopBottom), arrayType2Rule.GetValueString()));
                        isReadOnlyTopPlate2 = arrayOffsetTogethereDirection2 == ArrayFromTopBottom.None;
                    }

                    if (readOnly) {
                        isReadOnlyTopPlate2 = readOnly;
                    }

                    RuleParameters.SetReadOnlyForParameter("ruleArrayType2", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("OffsetCalculationType2", isReadOnlyTopPlate2 || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(_studsType));
                    RuleParameters.SetReadOnlyForParameter("OffsetMeasurementLevel2", isReadOnlyTopPlate2 || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(_studsType));
                    RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleFrameSide2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("ruleApplyOffVerticallyForSlopedFrames2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("AsStudSpacingAndOffset2", isReadOnlyTopPlate2);
                    RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset2", isReadOnlyTopPlate2);
                } catch { }

                RuleParameters.SetReadOnlyForParameter("ruleArrayCutType", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleArrayCutEndsType", readOnly);
                RuleParameters.SetReadOnlyForParameter("deltaY_Rule", readOnly);

                SetPlacementLimitsReadOnly(readOnly);

                RuleParameters.SetReadOnlyForParameter("ruleOffset", readOnly);

                // Unlocking still leaves alternating locked while short noggings is off, matching
                // the short-noggings branch of PropertyChangedMy.
                try
                {
                    RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", readOnly);
                    if(!readOnly && RuleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean() == false) {
                        RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", true);
                    }
                } catch { }

                // When the wood read-only flag is set, Rotate180 is not touched here and keeps the
                // fixed read-only state it was created with.
                if (!GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD) {
                    RuleParameters.SetReadOnlyForParameter("ruleRotate180", readOnly);
                }
                SetBayReadonly(readOnly);


                try {
                    RuleParameters.SetReadOnlyForParameter("rotateBySlope", readOnly);
                    RuleParameters.SetReadOnlyForParameter("alignWithProjectBasePoint", readOnly);
                    // On unlock, bay count and position follow first/last when short noggings or
                    // long-nogging bays are on. Otherwise both bay toggles are cleared and the
                    // count and position are locked.
                    if (!readOnly) {
                        if (RuleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean() || LongBayCountManager.UseLongNoggingBays) {
                            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayCount", !RuleParameters.FindParameter("ruleNoggingsFirstLast").GetValueBoolean());
                            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayPossition", !RuleParameters.FindParameter("ruleNoggingsFirstLast").GetValueBoolean());
                        } else {
                            RuleParameters.SetValueStringForParameter("ruleNoggingsFirstLast", false.ToString());
                            RuleParameters.SetValueStringForParameter("ruleNoggingsExceptFirstLast", false.ToString());
                            RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayCount", true);
                            SetBayPossitionReadOnly(true);
                        }
                    }
                } catch { }

                RuleParameters.SetReadOnlyForParameter("ruleDepthByCore", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleRotate90", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleCrossDiagonalCripple", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleCrossVerticalCripple", readOnly);

                RuleParameters.SetReadOnlyForParameter("ruleCrossTopToStud", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleNoggingPlacementLimits", readOnly);


                RuleParameters.SetReadOnlyForParameter("ruleUseShortNoggings", readOnly);

                RuleParameters.SetReadOnlyForParameter("verticalNoggingIntersectsStudResolveType", readOnly);

                // The join-type filter is only unlocked for wall frames, since it was created
                // read-only for every other host.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame) {
                    RuleParameters.SetReadOnlyForParameter("ruleFrameHostJoinTypeFilter", readOnly);
                }

                RuleParameters.SetReadOnlyForParameter("ruleFrameHostStructuralFilter", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleDiagonalNoggingPlacementType", readOnly);
                RuleParameters.SetReadOnlyForParameter("ruleUseLastRow", readOnly);
            } catch { }
        }

  

        /// <summary>
        /// The from/to lengths are editable only when the selected mode uses from/to limits, and
        /// the join distance only when the mode allows joining openings. A lock request turns all
        /// three read-only. A missing mode row is treated as All.
        /// </summary>
        void SetPlacementLimitsReadOnly(bool readOnly) {
            try {
                NoggingPlacementLimits limitsValue = GetNoggingPlacementLimits(RuleParameters);
                bool useFromToLimits = limitsValue.UseFromToLimits();
                bool allowsOpeningJoining = limitsValue.AllowsOpeningJoining();


                if (readOnly) {
                    useFromToLimits = false;
                    allowsOpeningJoining = false;
                }
                RuleParameters.SetReadOnlyForParameter("limitsAllowedLengthFrom", !useFromToLimits);
                RuleParameters.SetReadOnlyForParameter("limitsAllowedLengthTo", !useFromToLimits);
                RuleParameters.SetReadOnlyForParameter("JoinOpeningsIfDistanceLessThan", !allowsOpeningJoining);
            } catch { }
        }

        /// <summary>
        /// Reads and writes the NoggingInfo group name directly, so it requires _base to be set,
        /// which the constructor does.
        /// </summary>
        public string GroupName { get => _base.GroupName; set => _base.GroupName = value; }
        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }

        /// <summary>
        /// Only the spacing row is checked. The fallback value passed to the conversion comes back
        /// unchanged when the text cannot be read, which gives the numeric-value message. A
        /// negative value gives the positive-value message, which replaces the first. Other rows,
        /// or any exception, return null.
        /// </summary>
        public string Validate(RuleParameterExtended rp) {
            string message = null;
            try {
                double invalidValue = -9912399.0;
                if (rp.Name == "deltaY_Rule") {
                    double currentValue = rp.GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, invalidValue);
                    if (DoubleUtilities.IsDoublesEqual(currentValue, invalidValue)) {
                        message = Localization.GetString("messageEnterNumericValue");
                    }

                    if (currentValue < 0) {
                        message = Localization.GetString("messageEnterPossitiveNumericValue");
                    }
                }
            } catch { }
            return message;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by the constructor from the nogging kind. It stays "Nogging" unless the kind is
        /// long, vertical or free vertical.
        /// </summary>
        [XmlIgnore]
        public string TAG { get => tag; set => tag = value; }
        public string DisplayName { get; set; }
        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }
    }
}
