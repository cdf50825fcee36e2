/*
 * Backs the dimensioning filter editor: it holds the filter configuration being edited, which
 * callers swap through Filtering, and the choosable filters, which are read once at construction.
 */
using System.Collections.Generic;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The element filter of the rule being edited, with the filters that can be chosen.
    /// </summary>
    public class FilteringViewModel : BindableBase
    {
        private FilteringConfigurationWrapper _filtering;

        public FilteringViewModel(IGetRepositoryWithMaybe<DisplayModel> filtersRepository)
        {
            // A null repository or a null result gives an empty list. The list has no setter, so
            // this instance never reloads it.
            AvailableFilters = filtersRepository?.Get() ?? new List<DisplayModel>();
        }

        public List<DisplayModel> AvailableFilters { get; }

        public FilteringConfigurationWrapper Filtering
        {
            get => _filtering;
            set => SetProperty(ref _filtering, value);
        }
    }
}
