/*
 * Edits a brace group's settings through a flat list of named rule parameters shown by the
 * settings form. CreateRuleParameters must run first. It rebuilds the list from the settings: the
 * brace type's parameters, an extend-ends parameter, the horizontal type's parameters under their
 * own group name, then spacing, offsets and option flags. UpdateFromRuleParameters later reads the
 * edited list back by parameter name into the same settings object, changing it in place. Any
 * parameter that is missing or unreadable keeps its current value.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>
    /// The page of a brace group: the braces' type, the type of the horizontals between them
    /// (its parameters named with the HorizontalTypeVm group), how the braces are spaced and held
    /// off the plates and each other, which members are added, and (for a group of the frame) its
    /// deletion.
    /// </summary>
    public class BraceGroupSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider
    {
        /// <summary>
        /// The horizontal type's parameters share one list with the brace type's. This group name
        /// keeps them apart, and it must be the same at creation and at update.
        /// </summary>
        public const string HorizontalTypeGroupName = "HorizontalTypeVm";

        private readonly BraceGroupSettings _settings;
        /// <summary>
        /// A second type editor over the settings' horizontal type, using the same filter and
        /// configuration type as the brace type.
        /// </summary>
        private readonly CommonTypeInfoBaseVM _horizontalTypeVm;
        private readonly bool _extendEndsEnabled;
        private Document _doc;

        public BraceGroupSettingsVM(BraceGroupSettings settings, FormShowReason showReason, TypesFilter typesFilter, ConfigurationType ct, bool extendEndsEnabled)
            : base(settings, typesFilter, ct)
        {
            _settings = settings;
            ShowReason = showReason;
            _extendEndsEnabled = extendEndsEnabled;
            _horizontalTypeVm = new CommonTypeInfoBaseVM(settings.HorizontalType, typesFilter, ct);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FormShowReason ShowReason { get; }

        /// <summary>
        /// Replaced with a new list on each CreateRuleParameters call.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        public string TAG { get; set; } = "BraceGroup";

        /// <summary>
        /// Always reads the group name from the settings; a value assigned here is discarded.
        /// </summary>
        public string GroupName { get => _settings.GroupName; set { } }

        public string DisplayName { get; set; }

        public bool IsVisible { get; set; } = true;

        public StudType StudsType { get; set; } = StudType.BracingStud;

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            _doc = doc;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // The same family filter and strictness are used for both the brace type and the
            // horizontal type.
            var familyFilter = GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsEnabled);
            var strict = GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true);
            CreateRuleParameters(RuleParameters, doc, lengthFormat, beamCache, familyFilter, useTypeFilterStrict: strict);
            RuleParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsEnabled));
            _horizontalTypeVm.CreateRuleParameters(RuleParameters, doc, lengthFormat, beamCache, familyFilter, useTypeFilterStrict: strict, explicitGroupName: HorizontalTypeGroupName);

            // The choices are the enum's member names paired with their descriptions for display,
            // and the stored value is the name, which is what TryParse reads back on update.
            var spacingType = new RuleParameterExtended { Name = "ruleSpacingType", Caption = Localization.GetString("globalCaptionSpacingType", "Spacing") };
            foreach (BraceGroupSpacingType item in Enum.GetValues(typeof(BraceGroupSpacingType)))
                spacingType.AddKeyValue(Enum.GetName(typeof(BraceGroupSpacingType), item), EnumHellper.GetDescription(item));
            spacingType.SetDataType(typeof(string));
            spacingType.ValueString = Enum.GetName(typeof(BraceGroupSpacingType), _settings.SpacingType);
            RuleParameters.Add(spacingType);

            RuleParameters.Add(Length(doc, "ruleSpacing", "globalCaptionSpacing", "Spacing", _settings.Spacing, lengthFormat));
            // The angle uses angle units and must be positive, while the lengths below only need
            // to be valid numbers.
            RuleParameters.Add(new RuleParameterExtended(doc, "ruleAngle", Localization.GetString("globalCaptionAngle", "Angle"), UnitType.UT_Angle, _settings.Angle, lengthFormat, true) { ValidationCallback = Validator.ValidateDoubleValuePossitive });
            // The count is entered as text and typed as an integer.
            var count = new RuleParameterExtended { Name = "ruleFixedCount", Caption = Localization.GetString("globalCaptionCount", "Count"), ValueString = Convert.ToString(_settings.FixedCount) };
            count.SetDataType(typeof(int));
            RuleParameters.Add(count);
            RuleParameters.Add(Length(doc, "ruleStartSpacing", "globalCaptionStartSpacing", "Start spacing", _settings.StartSpacing, lengthFormat));
            RuleParameters.Add(Length(doc, "ruleEndSpacing", "globalCaptionEndSpacing", "End spacing", _settings.EndSpacing, lengthFormat));
            RuleParameters.Add(Length(doc, "ruleStartOffset", "globalCaptionStartOffset", "Start offset", _settings.StartOffset, lengthFormat));
            RuleParameters.Add(Length(doc, "ruleEndOffset", "globalCaptionEndOffset", "End offset", _settings.EndOffset, lengthFormat));
            RuleParameters.Add(Length(doc, "ruleOffsetFromPlate", "globalCaptionOffsetFromPlate", "Offset from plate", _settings.OffsetFromPlate, lengthFormat));
            RuleParameters.Add(Length(doc, "ruleOffsetBetweenDiagonals", "globalCaptionOffsetBetweenDiagonals", "Offset between diagonals", _settings.OffsetBetweenDiagonals, lengthFormat));
            // Flags are stored as bool text, which Convert.ToString gives as True or False.
            RuleParameters.Add(Flag("ruleMeasureFromBottomPlateAxis", "globalCaptionMeasureFromBottomPlateAxis", "Measure from bottom plate axis", _settings.MeasureFromBottomPlateAxis));
            RuleParameters.Add(Flag("ruleAddDiagonalBracing", "globalCaptionAddDiagonalBracing", "Add diagonal bracing", _settings.AddDiagonalBracing));
            RuleParameters.Add(Flag("ruleAddLastDiagonal", "globalCaptionAddLastDiagonal", "Add last diagonal", _settings.AddLastDiagonal));
            RuleParameters.Add(Flag("ruleAddBridgingNogging", "globalCaptionAddBridgingNogging", "Add bridging nogging", _settings.AddBridgingNogging));
            RuleParameters.Add(Flag("ruleAddEverySecondHorizontal", "globalCaptionAddEverySecondHorizontal", "Add every second horizontal", _settings.AddEverySecondHorizontal));
            RuleParameters.Add(Flag("ruleEverySecondHorizontalStartsFromEvenNumber", "globalCaptionEverySecondHorizontalStartsFromEvenNumber", "Every second horizontal starts from an even number", _settings.EverySecondHorizontalStartsFromEvenNumber));
            RuleParameters.Add(Flag("ruleAddHorizontalAsInvisible", "globalCaptionAddHorizontalAsInvisible", "Add horizontal as invisible", _settings.AddHorizontalAsInvisible));
            // Delete is offered only when editing a group of the frame, as the added elements offer it.
            if (ShowReason == FormShowReason.ModifyInstanceConfiguration)
            {
                // The delete flag only exists in this list when editing a frame's group. Its name
                // has to match the one read in UpdateFromRuleParameters.
                RuleParameters.Add(Flag("deledeGroupRule", "buttonDelete", "Delete", _settings.DeleteGroup));
            }
        }

        /// <summary>
        /// Needs the list built by CreateRuleParameters. The base call reads the brace type and the
        /// second call reads the horizontal type, each from its own group in the shared list.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(RuleParameters, doc);
            _horizontalTypeVm.UpdateFromRuleParameters(RuleParameters, doc, false, HorizontalTypeGroupName);
            var spacingType = RuleParameters.FindParameter("ruleSpacingType");
            // A missing parameter or a name that is not a member of the enum leaves the spacing
            // type unchanged.
            if (spacingType != null && Enum.TryParse(spacingType.GetValueString(), out BraceGroupSpacingType type))
                _settings.SpacingType = type;
            _settings.Spacing = LengthValue(doc, "ruleSpacing", _settings.Spacing);
            // A missing parameter falls back to the current angle, and the current value is also
            // passed as GetValueDouble's fallback.
            _settings.Angle = RuleParameters.FindParameter("ruleAngle")?.GetValueDouble(doc, UnitType.UT_Angle, _settings.Angle) ?? _settings.Angle;
            _settings.FixedCount = RuleParameters.FindParameter("ruleFixedCount")?.GetValueInteger(_settings.FixedCount) ?? _settings.FixedCount;
            _settings.StartSpacing = LengthValue(doc, "ruleStartSpacing", _settings.StartSpacing);
            _settings.EndSpacing = LengthValue(doc, "ruleEndSpacing", _settings.EndSpacing);
            _settings.StartOffset = LengthValue(doc, "ruleStartOffset", _settings.StartOffset);
            _settings.EndOffset = LengthValue(doc, "ruleEndOffset", _settings.EndOffset);
            _settings.OffsetFromPlate = LengthValue(doc, "ruleOffsetFromPlate", _settings.OffsetFromPlate);
            _settings.OffsetBetweenDiagonals = LengthValue(doc, "ruleOffsetBetweenDiagonals", _settings.OffsetBetweenDiagonals);
            _settings.MeasureFromBottomPlateAxis = RuleParameters.UpdateBoolean("ruleMeasureFromBottomPlateAxis", _settings.MeasureFromBottomPlateAxis);
            _settings.AddDiagonalBracing = RuleParameters.UpdateBoolean("ruleAddDiagonalBracing", _settings.AddDiagonalBracing);
            _settings.AddLastDiagonal = RuleParameters.UpdateBoolean("ruleAddLastDiagonal", _settings.AddLastDiagonal);
            _settings.AddBridgingNogging = RuleParameters.UpdateBoolean("ruleAddBridgingNogging", _settings.AddBridgingNogging);
            _settings.AddEverySecondHorizontal = RuleParameters.UpdateBoolean("ruleAddEverySecondHorizontal", _settings.AddEverySecondHorizontal);
            _settings.EverySecondHorizontalStartsFromEvenNumber = RuleParameters.UpdateBoolean("ruleEverySecondHorizontalStartsFromEvenNumber", _settings.EverySecondHorizontalStartsFromEvenNumber);
            _settings.AddHorizontalAsInvisible = RuleParameters.UpdateBoolean("ruleAddHorizontalAsInvisible", _settings.AddHorizontalAsInvisible);
            // Only set from the list when the delete flag was offered. The current value is handed
            // to UpdateBoolean for the case where the flag is absent.
            _settings.DeleteGroup = RuleParameters.UpdateBoolean("deledeGroupRule", _settings.DeleteGroup);
        }

        /// <summary>
        /// Builds a length parameter with a localized caption, where the given caption is the
        /// fallback text, in length units and checked only as a number.
        /// </summary>
        private static RuleParameterExtended Length(Document doc, string name, string captionKey, string caption, double value, string lengthFormat)
        {
            return new RuleParameterExtended(doc, name, Localization.GetString(captionKey, caption), UnitType.UT_Length, value, lengthFormat, true) { ValidationCallback = Validator.ValidateDouble };
        }

        /// <summary>
        /// A bool parameter whose value travels as text.
        /// </summary>
        private static RuleParameterExtended Flag(string name, string captionKey, string caption, bool value)
        {
            var flag = new RuleParameterExtended { Name = name, Caption = Localization.GetString(captionKey, caption), ValueString = Convert.ToString(value) };
            flag.SetDataType(typeof(bool));
            return flag;
        }

        /// <summary>
        /// Reads a length back by name, and returns the current value when the parameter is absent.
        /// </summary>
        private double LengthValue(Document doc, string name, double current)
        {
            return RuleParameters.FindParameter(name)?.GetValueDouble(doc, UnitType.UT_Length, current) ?? current;
        }
    }
}
