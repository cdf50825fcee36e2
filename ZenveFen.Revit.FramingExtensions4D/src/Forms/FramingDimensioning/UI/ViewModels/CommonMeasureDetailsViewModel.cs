using System.Collections.Generic;
using Prism.Events;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The common settings of the rule being edited (elements included, dimension type, grouping
    /// and filter), with the dimension types that can be chosen.
    /// </summary>
    public class CommonMeasureDetailsViewModel : BindableBase
    {
        private CommonMeasureDetailsWrapper _model;

        public CommonMeasureDetailsViewModel(GroupingViewModel grouping, FilteringViewModel filtering,
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository, IEventAggregator eventAggregator)
        {
            Grouping = grouping;
            Filtering = filtering;
            DimensionTypes = dimensionTypesRepository?.Get() ?? new List<DisplayModel>();
        }

        public GroupingViewModel Grouping { get; }

        public FilteringViewModel Filtering { get; }

        public List<DisplayModel> DimensionTypes { get; }

        /// <summary>
        /// Setting the details also hands their grouping and filter to the sub-editors.
        /// </summary>
        public CommonMeasureDetailsWrapper Model
        {
            get => _model;
            set
            {
                SetProperty(ref _model, value);
                Grouping.Grouping = value?.GroupingConfig;
                Filtering.Filtering = value?.FilteringConfig;
            }
        }
    }
}
