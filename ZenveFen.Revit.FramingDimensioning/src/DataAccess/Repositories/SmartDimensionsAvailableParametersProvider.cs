/*
 * Builds, at construction, a dictionary from category id to the parameter filters available for
 * that category. Categories come from the document's existing shared parameter bindings, minus
 * materials, sheets, views and one numerically cast category. Each category gets filters collected
 * from its elements' parameters, then every shared parameter's filter is added to each category it
 * is bound to. Finally each list is sorted by name, with empty-named entries removed. Each phase
 * runs in its own try block, so a failure keeps what earlier phases stored and moves on. Only
 * GetForCatagory exposes the data; Get and Get(id) return nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingDimensioning.Common.Providers;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Providers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Services.ElementFilterProviders;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public partial class SmartDimensionsAvailableParametersProvider:ISmartDimensionsAvailableParameterFilters
    {
        private Document _doc;

        /// <summary>
        /// Getter-only, but the dictionary itself is mutable and is handed by reference to the
        /// filter repository.
        /// </summary>
        public Dictionary<int,List<IFilterBy<Element,Parameter,object>>> CachedParametersByCategory { get; } = new Dictionary<int, List<IFilterBy<Element, Parameter, object>>>();

        public SmartDimensionsAvailableParametersProvider(Document doc, ISharedParameterProvider sharedParameterProvider)
        {
            _doc = doc;
            try {
                var docH = new DocumentContainer(new UIApplication(doc.Application));
                var categoriesSupportedBySmartDimensions = GetSmartDimensionsSupportedCategories();
                foreach (var cat in categoriesSupportedBySmartDimensions) {
                    // Each category is collected separately with a one-item list, and the index
                    // assignment overwrites any earlier entry.
                    CachedParametersByCategory[(int)cat] = CollectFrameElementAvailableFilters(docH, new List<BuiltInCategory>() { cat });
                }
            }
            catch (Exception) {
            }
            try {
                var sharedParameters = sharedParameterProvider.Provide();
                foreach (var spwc in sharedParameters) {
                    // One filter instance per shared parameter is added to every category it is
                    // bound to, so several lists share the same object.
                    var filter = ElementFilterByFactory.GetParameterFilter(spwc.Parameter, _doc, spwc.IsTypeParameter);
                    foreach (var id in spwc.Categories) {
                        // Categories not collected above, such as excluded ones, get a new list. A
                        // parameter bound to A and B where only A was collected extends A's list
                        // and creates B's with one entry.
                        if (CachedParametersByCategory.ContainsKey(id)) {
                            CachedParametersByCategory[id].Add(filter);
                        }
                        else {
                            CachedParametersByCategory[id] = new List<IFilterBy<Element, Parameter,object>>() {filter};
                        }
                    }
                }
            }
            catch (Exception) {
            }

            try {
                var emptyNmae = new EmptyFilterBy<Element, Parameter>().Name;
                // The loop runs over a snapshot of the keys because each entry is reassigned
                // inside it.
                foreach (var id in CachedParametersByCategory.Keys.ToList()) {
                    // OrderBy is stable, so filters with equal names keep their insertion order.
                    CachedParametersByCategory[id] = CachedParametersByCategory[id].OrderBy(x => x.Name).ToList();
                    CachedParametersByCategory[id].RemoveAll(x => x.Name == emptyNmae);
                }
            }
            catch (Exception) {
            }

        }

        public List<IFilterBy<Element, Parameter,object>> Get()
        {
            return new List<IFilterBy<Element, Parameter, object>>();
        }

        public Maybe<IFilterBy<Element, Parameter, object>> Get(string id)
        {
            return Maybe<IFilterBy<Element, Parameter, object>>.None();
        }

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(int categoryId)
        {
            if (CachedParametersByCategory?.ContainsKey(categoryId) ?? false) {
                // Returns the stored list, not a copy, so changes made by the caller alter the
                // cache. An unknown id gets a new empty list.
                return CachedParametersByCategory[categoryId];
            }

            return new List<IFilterBy<Element, Parameter, object>>();
        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH,List<BuiltInCategory> parametersOfElementCategories)
        {
            var provider = new AvailableFiltersByParamInfoFromCategoriesProvider(docH, new CategoryNotTypeElementsFilterProvider(false),new EmptyFilter<Element>());
            return provider.Provide(parametersOfElementCategories);
        }

        private IEnumerable<BuiltInCategory> GetSmartDimensionsSupportedCategories()
        {
            var bicc = GetCategoriesForSharedParameters();
            return bicc.Select(x => (BuiltInCategory) x).Where(bic => 
            bic != BuiltInCategory.OST_Materials 
            && bic != (BuiltInCategory)(-2000267)
            && bic != BuiltInCategory.OST_Sheets
            && bic != BuiltInCategory.OST_Views).ToList();

        }

        /// <summary>
        /// Merging into a set means a category bound by several shared parameters is listed once.
        /// </summary>
        private HashSet<int> GetCategoriesForSharedParameters()
        {
            var result = new HashSet<int>();
            var bindings = SharedParameterUtils.CollectExistingSharedParameterBindigs(_doc);
            foreach (var binding in bindings) {
                var categoryIds = GetCategoriesOfParameterBinding(binding.BindingType);
                result.UnionWith(categoryIds);
            }
            return result;
        }


    }
}
