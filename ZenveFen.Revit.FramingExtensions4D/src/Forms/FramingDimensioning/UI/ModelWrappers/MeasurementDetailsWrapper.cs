/*
 * Wraps one direction of measurement settings for the UI. Whether to measure, the measuring side,
 * the joining and reference options, the dimension sides and the dimension type are model-backed
 * values read and written by property name. Grouping and text-note text get nested wrappers built
 * in the constructor. MeasurementType and ViewType are plain wrapper state that
 * MeasureDetailsWrapper fills in right after construction.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasurementDetailsWrapper : ModelWrapper<MeasurementDetails>
    {
        public MeasurementDetailsWrapper(MeasurementDetails model) : base(model)
        {
            Initialize();
        }

        public bool Measure
        {
            get { return GetValue<bool>(nameof(Measure)); }
            set { SetValue(value, nameof(Measure)); }
        }
        public MeasureSide MeasurementsSide
        {
            get { return GetValue<MeasureSide>(nameof(MeasurementsSide)); }
            set { SetValue(value, nameof(MeasurementsSide)); }
        }
        public bool JoinMeasurements
        {
            get { return GetValue<bool>(nameof(JoinMeasurements)); }
            set { SetValue(value, nameof(JoinMeasurements)); }
        }
        public bool OnlyMeasureTwoReferencesClosestToStartEnd
        {
            get { return GetValue<bool>(nameof(OnlyMeasureTwoReferencesClosestToStartEnd)); }
            set { SetValue(value, nameof(OnlyMeasureTwoReferencesClosestToStartEnd)); }
        }
        public bool DontAddReferencesFromTotalMeasurements
        {
            get { return GetValue<bool>(nameof(DontAddReferencesFromTotalMeasurements)); }
            set { SetValue(value, nameof(DontAddReferencesFromTotalMeasurements)); }
        }
        /// <summary>
        /// As with the totals in ElementMeasureRuleWrapper, the horizontal dimension's side is a
        /// VerticalDirection and the vertical dimension's side is a HorizontalDirection.
        /// </summary>
        public VerticalDirection HorizontalDimensionSide
        {
            get { return GetValue<VerticalDirection>(nameof(HorizontalDimensionSide)); }
            set { SetValue(value, nameof(HorizontalDimensionSide)); }
        }
        public HorizontalDirection VerticalDimensionSide
        {
            get { return GetValue<HorizontalDirection>(nameof(VerticalDimensionSide)); }
            set { SetValue(value, nameof(VerticalDimensionSide)); }
        }
        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(nameof(DimensionType)); }
            set { SetValue(value, nameof(DimensionType)); }
        }

        public TextNoteTextWrapper TextNoteText { get; private set; }
        public GroupingConfigurationWrapper Grouping { get; private set; }

        #region Additional properties

        /// <summary>
        /// These two are auto-properties, not routed through GetValue and SetValue. They live only
        /// on this wrapper, are never written to the model, raise no change notification, and hold
        /// their enum defaults until set.
        /// </summary>
        public MeasurementType MeasurementType { get; set; }
        public ElementViewType ViewType { get; set; }
        #endregion

        private void Initialize()
        {
            // Grouping and TextNoteText wrap the model's sub-objects as they are at construction,
            // and neither is passed to RegisterComplex.
            this.Grouping = new GroupingConfigurationWrapper(Model.Grouping);
            this.TextNoteText = new TextNoteTextWrapper(Model.TextNoteText);
        }
    }
}
