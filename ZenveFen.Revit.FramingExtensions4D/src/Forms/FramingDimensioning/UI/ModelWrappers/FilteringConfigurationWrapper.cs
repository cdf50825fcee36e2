/*
 * Wraps a FilteringConfiguration for the UI with three model-backed values: what to filter by and
 * the chosen filter, both as DisplayModel, and a free-text criteria string. Each is read and
 * written through the base GetValue and SetValue under its own property name, with no validation
 * or nested wrappers added.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class FilteringConfigurationWrapper : ModelWrapper<FilteringConfiguration>
    {
        public FilteringConfigurationWrapper(FilteringConfiguration model) : base(model)
        {
        }

        public DisplayModel FilterBy
        {
            get { return GetValue<DisplayModel>(nameof(FilterBy)); }
            set { SetValue(value, nameof(FilterBy)); }
        }

        public DisplayModel Filter
        {
            get { return GetValue<DisplayModel>(nameof(Filter)); }
            set { SetValue(value, nameof(Filter)); }
        }

        public string FilterCriteria
        {
            get { return GetValue<string>(nameof(FilterCriteria)); }
            set { SetValue(value, nameof(FilterCriteria)); }
        }
    }
}
