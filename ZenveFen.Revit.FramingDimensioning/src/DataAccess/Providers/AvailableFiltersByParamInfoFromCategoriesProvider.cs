/*
 * Turns a list of built-in categories into the parameter-based filters available for elements of
 * those categories. It builds a ParamInfosByCategoriesProvider from the injected document holder,
 * collector filter provider and element filter, with an EmptyElementParametersProvider and a null
 * last argument, and asks it for parameter infos. Those infos go to an
 * AvailableFiltersByParamInfoProvider over the same document holder, whose filters are returned as
 * a list. Any exception in these steps yields an empty list.
 */
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.BimCore.Services.Parameters;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Providers
{
    public class AvailableFiltersByParamInfoFromCategoriesProvider : IValueProvider<List<BuiltInCategory>, List<IFilterBy<Element,Parameter,object>>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _collectorFilterProvider;
        private readonly IFilter<Element> _multiElementsFilter;

        public AvailableFiltersByParamInfoFromCategoriesProvider(DocumentContainer docH, IValueProvider<List<BuiltInCategory>, ElementFilter> collectorFilterProvider, IFilter<Element> multiElementsFilter)
        {
            this._docH = docH;
            this._collectorFilterProvider = collectorFilterProvider;
            this._multiElementsFilter = multiElementsFilter;
        }

        public List<IFilterBy<Element, Parameter, object>> Provide(List<BuiltInCategory> categories)
        {
            try
            {
                var paramInfosByCategoryProvider = new ParamInfosByCategoriesProvider(this._docH, this._collectorFilterProvider, this._multiElementsFilter, new EmptyElementParametersProvider(), null);
                var paramInfosByCategories = paramInfosByCategoryProvider.Provide(categories);

                var availableFiltersByParamInfoProvider = new AvailableFiltersByParamInfoProvider(this._docH);
                var availableParameterFilters = availableFiltersByParamInfoProvider.Provide(paramInfosByCategories);

                // ToList runs inside the try, so an exception raised while the filters are
                // enumerated is caught as well.
                return availableParameterFilters.ToList();
            }
            catch
            {
            }
            // Reached only when a step above throws; the exception is discarded and the caller
            // gets a new empty list, the same result as having no filters.
            return new List<IFilterBy<Element, Parameter, object>>();
        }
    }
}
