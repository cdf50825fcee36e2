/*
 * A view model that presents one vertical additional element's settings as an editable list of
 * rule parameters and writes user choices back to the wrapped AdditionalVerticalInfo. The
 * constructor picks the types filter. CreateRuleParameters must run before anything else does real
 * work: it records the document and modify flag, gives the element a group identity if it has
 * none, and builds an AdditionalVerticalElementBlockVm whose parameter collection becomes this
 * object's RuleParameters. PropertyChangedMy then sends each parameter edit to that block, to the
 * base class, and to its own handling of rotation and lock direction. The static factories build
 * single parameters by name, and those names are what the change handlers look up.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.Attributes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel {
    /// <summary>
    /// GroupName is passed straight through to the wrapped info object, so reading or setting it
    /// has no effect on this class's own state.
    /// </summary>
    public class VerAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSteel;

        /// <summary>
        /// Set by the constructor; GroupName and CreateRuleParameters read and write group and
        /// numbering data through this reference.
        /// </summary>
        AdditionalVerticalInfo _base;
        public AdditionalVerticalInfo _base1 { get { return _base; } set { _base = value; } }
        Document _doc;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get { return _ruleParameters; } set { _ruleParameters = value; } }

        [System.Xml.Serialization.XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Block view model built by CreateRuleParameters. It stays null until then, which is why
        /// UpdateFromRuleParameters and PropertyChangedMy call it with the null-conditional
        /// operator.
        /// </summary>
        AdditionalVerticalElementBlockVm _temp;

        /// <summary>
        /// Recorded by CreateRuleParameters and read only by WhenIsModifyAllowOnlySomePositions.
        /// </summary>
        bool _isModify;

        StudType _studsType = StudType.VerAdditionalElementStud;
        /// <summary>
        /// Optional callback from the constructor. PropertyChangedMy passes it true only when the
        /// lock-to choice becomes FromSelectedExternal, and false for any other choice.
        /// </summary>
        private Action<bool> _lockToElementSettingChanged;

        [System.Xml.Serialization.XmlIgnore]
        public string TAG { get => "Nogging"; set { } }

        public string DisplayName { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }
        public string GroupName { get => _base.GroupName; set => _base.GroupName = value; }

        /// <summary>
        /// The filter is chosen by a static helper inside the base-constructor call, because it has
        /// to exist before the base class receives it.
        /// </summary>
        public VerAdditionalElementVM(AdditionalVerticalInfo vertInfo, ConfigurationType ct, TypesFilter typesFilter, Action<bool> lockToElementSettingChanged = null)
            : base(vertInfo, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct) {
            this._lockToElementSettingChanged = lockToElementSettingChanged;
            this._base = vertInfo;
        }

        /// <summary>
        /// For a siding configuration or WoodLog, the given filter comes back unchanged. For any
        /// other configuration type, it is wrapped so that only types filtered by usage as studs
        /// remain, under the key "FilterByUsage.OnlyStud".
        /// </summary>
        static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct) {
            if (!ct.IsSidingConfiguration() && ct != ConfigurationType.WoodLog && true) {
                return new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyStud, "FilterByUsage.OnlyStud");
            }
            return typesFilter;
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            AdditionalElementType additionalElementType, IEventAggregator eventAggregator, bool isModify = false, bool showSelectStartOffsetElementButton = true) {
            var descr = "";


            // These are stored before the block view model is built, so later change handling and
            // position checks see this call's document and modify flag.
            _doc = doc;
            _isModify = isModify;

            var showStartOffset = additionalElementType == AdditionalElementType.SupportStudVertical && !isModify;

            // An element with an empty or whitespace GroupUid becomes the first member of a new
            // group: Number 1, NumberInGroup 1 and a fresh GUID. An existing uid and its numbering
            // are left alone.
            if (string.IsNullOrWhiteSpace(_base.GroupUid)) {
                _base.Number = 1;
                _base.NumberInGroup = 1;
                _base.GroupUid = Guid.NewGuid().ToString();
            }
            // Only SupportStudVertical gets the support-stud type; every other element type uses
            // the plain vertical stud type.
            var ast = StudType.VerAdditionalElementStud;
            if (additionalElementType == AdditionalElementType.SupportStudVertical) {
                ast = StudType.VerAdditionalElementSupportStud;
            }
            // The block works on the same _base and the filter chosen in the constructor. Its
            // collection is taken by reference, so parameters added below also appear in
            // _temp.RuleParameters.
            _temp = new AdditionalVerticalElementBlockVm(_base, additionalElementType, ast, true, true,
                _typesFilter, _doc, null, false, eventAggregator);
            _temp.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            RuleParameters = _temp.RuleParameters;
            // Added after the join parameters have been created, so the pick-element entry comes
            // last in the list.
            if (showSelectStartOffsetElementButton) {
                var pickElementParameter = new RuleParameterExtendedWithCommand() {
                    Name = "pickElementToOffsetFrom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                    Command = new RelayCommandWithRS(
                        (param) => {
                        },
                        (param) => {
                            return true;
                        }),
                    CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement")
                };
                RuleParameters.Add(pickElementParameter);
            }
        }

        /// <summary>
        /// Builds the length parameter named "ruleSpacing", checked as a double. PropertyChangedMy
        /// looks it up by that name to toggle ReadOnly.
        /// </summary>
        public static RuleParameterExtended CreateSpacingParameter(Document doc, double spacing) {
            var parameter =
                new RuleParameterExtended(doc, "ruleSpacing", Localization.GetString("globalCaptionArraySpacing"), UnitType.UT_Length, spacing, string.Empty, true, false, "");
            parameter.ValidationCallback = Validator.ValidateDouble;
            return parameter;
        }
        /// <summary>
        /// Support studs get the "from locked start" caption; every other type gets the general
        /// caption. The name "ruleDistanceFromLocked" is the same in both cases.
        /// </summary>
        public static RuleParameterExtended CreateDistanceFromLockedParameter(double distanceFromLock, AdditionalElementType additionalElementType, Document doc) {
            var str = Localization.GetString("globalCaptionDistanceFromLocked");
            if (additionalElementType == AdditionalElementType.SupportStudVertical) {
                str = Localization.GetString("globalCaptionDistanceFromLockedStart");
            }
            var parameter = new RuleParameterExtended(doc, "ruleDistanceFromLocked", str, UnitType.UT_Length, distanceFromLock, string.Empty, true, false, "");
            parameter.ValidationCallback = (x) => Validator.ValidateDouble(x);
            return parameter;
        }
        /// <summary>
        /// Bounds travel as text in ToolTipDescription. PropertyChangedMy swaps them between
        /// "maximum100;minimum1" and "maximum5;minimum1" when rotation is toggled. The value is
        /// kept as a string with its data type set to int.
        /// </summary>
        public static RuleParameterExtended CreateNumberRule(int number) {
            var parameter = new RuleParameterExtended() {
                Name = "numberRule",
                Caption = Localization.GetString("globalCaptionNumber"),
                ValueString = Convert.ToString(number),
                ToolTipDescription = "maximum100;minimum1"
            };
            parameter.SetDataType(typeof(int));
            return parameter;
        }
        /// <summary>
        /// Outside modify mode, every direction is allowed. In modify mode, the direction is
        /// allowed if the stored lock direction is not from start or end. If the stored lock is
        /// from start or end, only directions that are themselves from start or end pass.
        /// </summary>
        public bool WhenIsModifyAllowOnlySomePositions(MeasureDirection enu) {
            return !_isModify || !_base.Settings.LockToElementSettings.LockDirectionForm.IsFromStartOrEnd() || enu.IsFromStartOrEnd();
        }
        public static RuleParameterExtended CreateOffsetParameter(Document doc, double offset) {
            string unit = "";
            var parameter = new RuleParameterExtended(doc, "ruleOffset", Localization.GetString("globalCaptionDistanceSpacing"), UnitType.UT_Length, offset, unit, true, false, "");
            parameter.ValidationCallback = (x) => Validator.ValidateDouble(x);
            return parameter;
        }

        /// <summary>
        /// FromInsertedPoint is never offered. Each other value is offered when the filter accepts
        /// it, and a null filter accepts every value. Keys are enum names, which
        /// GetLockDirectionFormValue parses back.
        /// </summary>
        public static RuleParameterExtended CreateLockToParameter(MeasureDirection selectedValue, Predicate<MeasureDirection> filter = null) {
            var parameter = new RuleParameterExtended() {
                Name = "ruleLockTo",
                Caption = Localization.GetString("globalCaptionLockVerticalTo")
            };
            if (filter == null) {
                filter = (x) => true;
            }
            foreach (MeasureDirection entry in Enum.GetValues(typeof(MeasureDirection))) {
                if (entry != MeasureDirection.FromInsertedPoint && filter(entry)) {
                    parameter.AddKeyValue(Enum.GetName(typeof(MeasureDirection), entry), entry.GetCaption(), "");
                }
            }

            parameter.ValueString = Enum.GetName(typeof(MeasureDirection), selectedValue);
            parameter.SetDataType(typeof(string));
            return parameter;
        }
        /// <summary>
        /// Every InsertDirection value is offered, keyed by its enum name with its description as
        /// the caption.
        /// </summary>
        public static RuleParameterExtended CreateDirectionFromSelectedParameter(InsertDirection selectedValue) {
            var parameter = new RuleParameterExtended();
            parameter.Name = "ruleInsertFromDirection";
            parameter.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertFromDirection");
            foreach (InsertDirection entry in Enum.GetValues(typeof(InsertDirection))) {

                parameter.AddKeyValue(Enum.GetName(typeof(InsertDirection), entry), entry.GetDescription(), "");
            }
            parameter.ValueString = Enum.GetName(typeof(InsertDirection), selectedValue);
            parameter.SetDataType(typeof(string));
            return parameter;
        }
        /// <summary>
        /// Visible only for Horizontal and SupportStudVertical elements. Options are limited to
        /// positions valid for the vertical stud type, and the current value comes from
        /// _base.AddToSide.
        /// </summary>
        RuleParameterExtended CreateFrameSideRule(AdditionalElementType additionalElementType) {
            var parameter = new RuleParameterExtended() {
                IsVisible = additionalElementType == AdditionalElementType.Horizontal || additionalElementType == AdditionalElementType.SupportStudVertical,
                Name = "ruleFrameSide",
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide")
            };
            foreach (BraceAddPossiton entry in Enum.GetValues(typeof(BraceAddPossiton))) {
                if (entry.IsValidForUserInterface(StudType.VerAdditionalElementStud)) {
                    parameter.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), entry), entry.GetCaption(StudType.INVALID), "");
                }
            }
            parameter.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
            parameter.SetDataType(typeof(string));
            return parameter;
        }

        /// <summary>
        /// Passes the update on to the block view model; before CreateRuleParameters has run, it
        /// does nothing.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, bool updateParams = false) {
            _temp?.UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Hands the parameter name and the stored DirectionFromSelected setting to UpdateEnum to
        /// get the insert direction.
        /// </summary>
        InsertDirection GetDirectionFromSelected() {
            return
                _ruleParameters.UpdateEnum<InsertDirection>("ruleInsertFromDirection", _base.Settings.LockToElementSettings.DirectionFromSelected);
        }

        /// <summary>
        /// Enum.Parse throws if the stored string names no MeasureDirection; PropertyChangedMy's
        /// catch absorbs that exception.
        /// </summary>
        MeasureDirection GetLockDirectionFormValue() {
            return (MeasureDirection)Enum.Parse(typeof(MeasureDirection), _ruleParameters.FindParameter("ruleLockTo").GetValueString());
        }

        public event PropertyChangedEventHandler PropertyChanged;
        bool _isVisible = true;
        [System.Xml.Serialization.XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }

        /// <summary>
        /// The block view model sees the change first and the base class second; after that, this
        /// class applies its own rules. Any exception in this chain is swallowed.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e) {
            try {
                _temp?.PropertyChangedMy(sender, e);
                var as1 = sender as RuleParameterExtended;

                if (as1 != null) {
                    base.PropertyChanged(as1, _doc, RuleParameters, null);

                    // Turning rotation on makes the count a number of rows capped at 5 and locks
                    // spacing. Turning it off restores the count caption, the 1 to 100 range and
                    // editable spacing.
                    if (as1.Name == "ruleRotate90") {
                        var  numberRule = RuleParameters.FindParameter("numberRule");
                        if (numberRule != null) {
                            if (as1.GetValueBoolean()) {
                                numberRule.Caption = Localization.GetString("globalCaptionNumberOfRows");
                                numberRule.ToolTipDescription = ("maximum5;minimum1");
                                try {
                                    // If there is no "ruleSpacing" parameter, FirstOrDefault
                                    // returns null and this assignment throws; the empty catch
                                    // keeps the caption and range change already made.
                                    RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = true;
                                }
                                catch {
                                }
                            }
                            else {
                                numberRule.Caption = Localization.GetString("globalCaptionNumber");
                                numberRule.ToolTipDescription = ("maximum100;minimum1");
                                try {
                                    RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = false;
                                }
                                catch {
                                }
                            }
                        }
                    }
                    else
                        if (as1.Name == "ruleLockTo" && as1.IsVisible) {
                        var des = GetLockDirectionFormValue();

                        if (_lockToElementSettingChanged != null) {
                            var b = des == MeasureDirection.FromSelectedExternal; ;

                            _lockToElementSettingChanged(b);
                        }

                        // Runs after the callback, so listeners hear about the external-selection
                        // state before the insert-direction parameter is adjusted.
                        RuleLockToChanged(_ruleParameters, des);
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Locking from start or end makes the insert-direction parameter read-only and forces its
        /// value: FromStart gives Right, and any other start-or-end value gives Left. For any other
        /// lock value, the parameter becomes editable and its value is left unchanged.
        /// </summary>
        public static void RuleLockToChanged(ObservableCollectionEx<RuleParameterExtended> ruleParameters, MeasureDirection lockDirectionFormValue) {
                try {
                    ruleParameters.SetReadOnlyForParameter("ruleInsertFromDirection", lockDirectionFormValue.IsFromStartOrEnd());
                    if (lockDirectionFormValue.IsFromStartOrEnd()) {
                        var insertDirectionParameter = ruleParameters.FindParameter("ruleInsertFromDirection");
                        var dirrectionToChange = InsertDirection.Left;
                        if (lockDirectionFormValue == MeasureDirection.FromStart) {
                            dirrectionToChange = InsertDirection.Right;
                        }

                        // ToString produces the enum name, which matches the keys added by
                        // CreateDirectionFromSelectedParameter.
                        insertDirectionParameter.ValueString = dirrectionToChange.ToString();
                    }
                }
                catch {
                }
        }
    }
}
