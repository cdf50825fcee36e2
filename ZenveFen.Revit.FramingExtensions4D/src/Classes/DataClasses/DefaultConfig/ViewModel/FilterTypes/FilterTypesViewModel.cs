/*
 * Builds the view model behind a single filter row over Revit elements and their parameters, then
 * restores a saved filter into it. Both factory methods add an empty filter to the available
 * filters and make it the current filter. They then call FillFilterFields, which swaps in the
 * saved filter by guid if it can find it. FillFilterFields then sets the criteria, the search term
 * and the boolean operation. The demo path also builds filters from a list of parameters and sorts
 * the whole list by name, the empty filter included.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Repository;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class FilterTypesViewModel : FilterVmModel<Element, Parameter, object>
    {
        public FilterTypesViewModel() : base()
        {
        }


        #region Methods

        public static FilterTypesViewModel GetDemoModel(
            Document doc,
            List<Parameter> allTypeParameters,
            PersistedFilterWithBooleanOperation filter,
            bool booleanOperationIsVisible)
        {

            FilterTypesViewModel demoModel = new FilterTypesViewModel();
            //Add the default available filter
            var empty = new EmptyFilterBy<Element, Parameter>();
            demoModel.AvailableFilters.Add(empty);

            // Runs after the empty filter is added, so the empty filter is sorted by name along
            // with the parameter filters.
            ProvideParameterFilters(demoModel, doc, allTypeParameters);

            // The empty filter becomes the fallback that FillFilterFields keeps when the saved
            // filter guid matches nothing.
            demoModel.CurrentFilter = empty;


            FillFilterFields(demoModel, filter, booleanOperationIsVisible);
            return demoModel;
        }

       

        public static FilterTypesViewModel GetFilterModel(
                List<IFilterBy<Element, Parameter, object>> availableFilters,
                PersistedFilterWithBooleanOperation filter,
                bool booleanOperationIsVisible)
        {
            var demoModel = new FilterTypesViewModel();
            //Add the default available filter
            var empty = new EmptyFilterBy<Element, Parameter>();
            // The caller's list is used as is, not copied, so the empty filter added next also
            // ends up in the caller's list.
            demoModel.AvailableFilters = availableFilters;
            demoModel.AvailableFilters.Add(empty);
            demoModel.CurrentFilter = empty;
            FillFilterFields(demoModel, filter, booleanOperationIsVisible);

            return demoModel;
        }

        public static void FillFilterFields(
                FilterTypesViewModel demoModel,
                PersistedFilterWithBooleanOperation filter,
                bool booleanOperationIsVisible)
        {


            // When no available filter has the saved guid, the current fallback filter is kept.
            demoModel.CurrentFilter = demoModel.AvailableFilters
                .Find(x => x.Guid == filter.FilterByGuid) ?? demoModel.CurrentFilter;

            // No fallback applies here; whatever the lookup gives for an unmatched guid becomes
            // the current criteria.
            demoModel.CurrentCriteria = demoModel.AvailableCriterias
                .Find(x => x.Guid == filter.FilterCriteriaGuid);

            // The saved text criteria is the default search term.
            string currentSearchTerm = filter.Criteria;

            if (filter.CriteriaApi != null)
            {

                // The value from the API form wins over the text form and needs the current
                // filter's converter, which is why CurrentFilter is set first. If the filter or
                // its converter is null, the search term becomes null.
                currentSearchTerm = demoModel.CurrentFilter?.CriteriaValueConverterFromApi?
                    .Convert(filter.CriteriaApi)
                    .ToString();
            }

            demoModel.CurrentSearchTerm = currentSearchTerm;

            demoModel.CurrentBooleanOperation = filter.BooleanOperation;
            // This only ever collapses the boolean operation; it never sets it back to visible.
            if (!booleanOperationIsVisible)
            {
                demoModel.BooleanOperationVisibility = Visibility.Collapsed;
            }
        }



        /// <summary>
        /// Gets the filter by's based on the parameter data type
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="doc"></param>
        /// <param name="allTypeParameters"></param>
        public static void ProvideParameterFilters(
            FilterVmModel<Element, Parameter, object> viewModel,
            Document doc,
            List<Parameter> allTypeParameters)
        {

            foreach (var parameter in allTypeParameters)
            {
                // Parameters that fail the factory check get no filter.
                if (ElementFilterByFactory.IsValidParameterForFiltering(parameter))
                    viewModel.AvailableFilters.Add(ElementFilterByFactory.GetParameterFilter(parameter, doc, false));
            }

            // Replaces the list reference with a new sorted list, so a reference to the old list
            // held elsewhere stays unsorted.
            viewModel.AvailableFilters = viewModel.AvailableFilters.OrderBy(x => x.Name).ToList();
       }







        #endregion
    }

    
}
