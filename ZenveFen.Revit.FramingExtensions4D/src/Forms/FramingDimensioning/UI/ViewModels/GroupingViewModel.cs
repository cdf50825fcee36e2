using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The grouping settings of the rule or measure details being edited.
    /// </summary>
    public class GroupingViewModel : BindableBase
    {
        private GroupingConfigurationWrapper _grouping;

        public GroupingConfigurationWrapper Grouping
        {
            get => _grouping;
            set => SetProperty(ref _grouping, value);
        }
    }
}
