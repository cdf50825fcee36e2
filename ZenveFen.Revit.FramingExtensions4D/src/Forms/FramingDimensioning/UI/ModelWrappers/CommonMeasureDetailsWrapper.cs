/*
 * Exposes a CommonMeasureDetails model to the UI. Its scalar settings are read and written by
 * passing each property's own name to the base class's GetValue and SetValue: which elements to
 * include, the section-view front/back filter, the dimension type, and the include-into-total and
 * join flags. The filtering and grouping sub-objects instead get wrappers of their own, built once
 * when the object is constructed.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class CommonMeasureDetailsWrapper : ModelWrapper<CommonMeasureDetails>
    {
        public CommonMeasureDetailsWrapper(CommonMeasureDetails model) : base(model)
        {
            Initialize();
        }

        /// <summary>
        /// Both nested wrappers are assigned only in Initialize, so they stay null until the
        /// constructor has run it. They wrap whatever FilteringConfig and GroupingConfig objects
        /// the model holds at that moment, and neither is passed to RegisterComplex.
        /// </summary>
        public FilteringConfigurationWrapper FilteringConfig { get; private set; }
        public GroupingConfigurationWrapper GroupingConfig { get; private set; }
        public IncludeElementsForMeasure IncludeElements
        {
            get { return GetValue<IncludeElementsForMeasure>(nameof(IncludeElements)); }
            set { SetValue(value, nameof(IncludeElements)); }
        }
        public MeasureFrontBackElements SectionViewAdditionalFilter
        {
            get { return GetValue<MeasureFrontBackElements>(nameof(SectionViewAdditionalFilter)); }
            set { SetValue(value, nameof(SectionViewAdditionalFilter)); }
        }
        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(nameof(DimensionType)); }
            set { SetValue(value, nameof(DimensionType)); }
        }
        public bool IncludeIntoTotal
        {
            get { return GetValue<bool>(nameof(IncludeIntoTotal)); }
            set { SetValue(value, nameof(IncludeIntoTotal)); }
        }
        public bool JoinMeasures
        {
            get { return GetValue<bool>(nameof(JoinMeasures)); }
            set { SetValue(value, nameof(JoinMeasures)); }
        }

        private void Initialize()
        {
            this.FilteringConfig = new FilteringConfigurationWrapper(Model.FilteringConfig);
            this.GroupingConfig = new GroupingConfigurationWrapper(Model.GroupingConfig);
        }
    }
}
