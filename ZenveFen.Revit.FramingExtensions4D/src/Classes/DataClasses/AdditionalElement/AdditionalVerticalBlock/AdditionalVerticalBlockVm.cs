/*
 * Edits the settings of a block of additional vertical elements. It adds rows for where the block
 * is held from the element it is locked to: the measure direction, the direction, the offset, the
 * distance and the spacing. It also adds a switch for picking an external element, and all of
 * these rows come ahead of the rows the base class adds. UpdateCustomJoinParameters reads the lock
 * rows back by name into the lock settings, then lets the base read its own rows, so
 * CreateCustomJoinRuleParameters has to have built the rows first. The lock settings stay in this
 * class, while the base receives only the block itself.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// The page of a block of additional vertical elements: where the block is held from the
    /// element it is locked to, then its members (a custom connection). The switch to pick an
    /// external element reports each change, so the window can name what OK does.
    /// </summary>
    public class AdditionalVerticalBlockVm : CustomJoinVmBase
    {
        /// <summary>
        /// Holds the lock settings that UpdateCustomJoinParameters writes into directly; only its
        /// Block is handed to the base class.
        /// </summary>
        private readonly AdditionalVerticalBlockSettings _settings;
        /// <summary>
        /// May be null, since the switch handler invokes it with a null-conditional call.
        /// </summary>
        private readonly Action<bool> _selectExternalElementChanged;

        /// <summary>
        /// Only settings.Block goes to the base constructor; the LockToElementSettings part is read
        /// and written by this class alone.
        /// </summary>
        public AdditionalVerticalBlockVm(AdditionalVerticalBlockSettings settings, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, Action<bool> selectExternalElementChanged, bool isLeft, IEventAggregator eventAggregator)
            : base(settings.Block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator)
        {
            _settings = settings;
            _selectExternalElementChanged = selectExternalElementChanged;
            GroupName = "AdditionalVerticalBlock";
            TAG = "AdditionalVerticalBlock";
        }

        /// <summary>
        /// Static, so callers can get the stud type of this page without building an instance.
        /// </summary>
        public static StudType GetStudType()
        {
            return StudType.AdditionalVerticalBlock;
        }

        /// <summary>
        /// Set only by the switch's handler. Its value seeds the switch when the rows are built
        /// again, so a rebuild of the rows keeps the last choice.
        /// </summary>
        public bool SelectExternalElement { get; private set; }

        /// <summary>
        /// Adds the five lock rows and the switch before calling the base, so these rows precede
        /// the base's rows in _ruleParameters.
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            var lockSettings = _settings.LockToElementSettings;
            _ruleParameters.Add(RuleParameterExtended.CreateEnumParameter("ruleLockDirection", FramingLocalizationUtils.GetString("globalCaptionLockDirection", "Measure from"), lockSettings.LockDirectionForm));
            _ruleParameters.Add(RuleParameterExtended.CreateEnumParameter("ruleDirectionFromSelected", FramingLocalizationUtils.GetString("globalCaptionDirectionFromSelected", "Direction"), lockSettings.DirectionFromSelected));
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleOffset", FramingLocalizationUtils.GetString("globalCaptionOffset", "Offset"), lockSettings.Offset, _doc));
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleDistanceFromLock", FramingLocalizationUtils.GetString("globalCaptionDistanceFromLock", "Distance"), lockSettings.DistanceFromLock, _doc));
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleSpacing", FramingLocalizationUtils.GetString("globalCaptionSpacing", "Spacing"), lockSettings.Spacing, _doc));

            var selectExternal = RuleParameterExtended.CreateBooleanParameter("ruleSelectExternalElement", Ac.Mui.Localization.GetString("buttonSelectExternalElement"), SelectExternalElement, true);
            selectExternal.PropertyChanged += (sender, e) =>
            {
                // Only a change of ValueString counts as a new choice; changes to any other
                // property of the row are ignored.
                if (e.PropertyName != "ValueString")
                    return;
                // The state is read back from the row before the callback runs, so
                // SelectExternalElement already holds the value the callback receives.
                SelectExternalElement = selectExternal.GetValueBoolean();
                _selectExternalElementChanged?.Invoke(SelectExternalElement);
            };
            _ruleParameters.Add(selectExternal);

            // The base adds its rows last, after the lock rows and the switch.
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, isReadOnly);
        }

        public override void UpdateCustomJoinParameters()
        {
            var lockSettings = _settings.LockToElementSettings;
            // A missing row or a string that names no MeasureDirection makes TryParse fail, which
            // leaves the previous direction in place.
            if (Enum.TryParse(RuleParameters.GetValueStringForParameter("ruleLockDirection"), out MeasureDirection lockDirection))
                lockSettings.LockDirectionForm = lockDirection;
            if (Enum.TryParse(RuleParameters.GetValueStringForParameter("ruleDirectionFromSelected"), out InsertDirection direction))
                lockSettings.DirectionFromSelected = direction;
            // Each length falls back to the value already stored when its row cannot be found.
            lockSettings.Offset = Length("ruleOffset", lockSettings.Offset);
            lockSettings.DistanceFromLock = Length("ruleDistanceFromLock", lockSettings.DistanceFromLock);
            lockSettings.Spacing = Length("ruleSpacing", lockSettings.Spacing);
            // The lock settings are written first; the base then updates the block from its own
            // rows.
            base.UpdateCustomJoinParameters();
        }

        private double Length(string name, double current)
        {
            // A missing row yields current through the null-coalescing operator; current is also
            // passed to GetValueDouble as its fallback value.
            return RuleParameters.FindParameter(name)?.GetValueDouble(_doc, UnitType.UT_Length, current) ?? current;
        }
    }
}
