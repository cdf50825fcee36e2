/*
 * Assembles the parameter filters offered for framing dimensioning from two sources: a fixed set
 * of built-in filters and the per-category filters that the injected provider has already cached.
 * Everything is built once in the constructor, so the provider's cache must be filled before this
 * repository is created. Get returns the built-ins followed by all cached filters sorted by name,
 * and Get(id) searches that same list by Guid. GetForCatagory returns the built-ins followed by
 * one category's filters. The category dictionary is the provider's own instance, shared rather
 * than copied.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Repositories.Interfaces;
using Document = Autodesk.Revit.DB.Document;
#endregion

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class AvailableParameterFiltersRepository: IGetRepositoryWithCategory<IFilterBy<Element,Parameter,object>>
    {
        #region Fields
        private readonly ISmartDimensionsAvailableParameterFilters _parametersProvider;
        private Document _doc;
        private readonly List<IFilterBy<Element,Parameter,object>> _allAvailableFilters = new List<IFilterBy<Element, Parameter, object>>();
        private readonly List<IFilterBy<Element,Parameter,object>> _builtInFilters = new List<IFilterBy<Element, Parameter, object>>();
        /// <summary>
        /// Replaced in Initialize by the provider's dictionary, so this initial empty one is
        /// discarded. Reassigning it through the setter changes what GetForCatagory sees but not
        /// Get, whose list was fixed at construction.
        /// </summary>
        private Dictionary<int,List<IFilterBy<Element,Parameter,object>>> _cachedParametersByCategory = new Dictionary<int, List<IFilterBy<Element, Parameter, object>>>();
        #endregion

        #region Construction

        public AvailableParameterFiltersRepository(ISmartDimensionsAvailableParameterFilters parametersProvider, Document doc)
        {
            // The document must be stored before Initialize runs, because every factory call there
            // passes _doc.
            _doc = doc;
            _parametersProvider = parametersProvider;
            Initialize();
        }

        #endregion

        public Dictionary<int, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory
        {
            get => _cachedParametersByCategory;
            set => _cachedParametersByCategory = value;
        }

        public List<IFilterBy<Element, Parameter, object>> BuiltInFilters => _builtInFilters;

        #region Methods
        private void Initialize()
        {
            var elementFamilyFilter = ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ELEM_FAMILY_PARAM, _doc, StorageType.String);
            // The family and type filters get dedicated value providers, replacing whatever
            // ValueProvider the factory set.
            elementFamilyFilter.ValueProvider = new FamilyNameProvider();
            var elementTypeFilter = ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ELEM_TYPE_PARAM, _doc, StorageType.String);
            elementTypeFilter.ValueProvider = new TypeNameProvider();


            // The empty filter sits first. Category lists from the provider have entries with this
            // name stripped, so it appears once, at the front of each result.
            _builtInFilters.Add(new EmptyFilterBy<Element, Parameter>());
            _builtInFilters.Add(elementFamilyFilter);
            _builtInFilters.Add(elementTypeFilter);
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1002500), _doc, StorageType.String, ParameterType.Invalid,true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1002501), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010103), _doc, StorageType.String, ParameterType.Invalid,true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1140422), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010109), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010105), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001405), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001205), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010108), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010104), _doc, StorageType.String, ParameterType.Invalid, true));
            _builtInFilters.Add(ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001127), _doc, StorageType.ElementId, ParameterType.Invalid, false));


            // Built-ins go first, so Get(id) finds a built-in before any cached filter with the
            // same Guid.
            _allAvailableFilters.AddRange(_builtInFilters);

            _cachedParametersByCategory = _parametersProvider.CachedParametersByCategory;
            // Flattening all categories repeats any filter listed under several categories, such
            // as a shared parameter bound to more than one category.
            var allCaches = _cachedParametersByCategory.Values
                .SelectMany(x => x)
                .ToList();

            _allAvailableFilters.AddRange(allCaches.OrderBy(x => x.Name));

        }

        public List<IFilterBy<Element, Parameter, object>> Get()
        {
            // Returns a copy so callers can reorder or trim the result without changing the stored
            // list; the filter objects themselves are shared.
            return _allAvailableFilters.ToList();
        }

        public Maybe<IFilterBy<Element, Parameter, object>> Get(string id)
        {
            if (_allAvailableFilters != null) {
                // A null id throws here, and the first match wins when Guids repeat.
                var value = _allAvailableFilters.Find(x => x.Guid == id.ToString());

                if (value != null) {
                    return Maybe<IFilterBy<Element,Parameter,object>>.Some(value);
                }
            }

            return Maybe<IFilterBy<Element,Parameter,object>>.None();
        }

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(int categoryId)
        {
            // TryGetValue leaves catCache null for an unknown id, which is then replaced by an
            // empty list.
            _cachedParametersByCategory.TryGetValue(categoryId, out var catCache);
            if (catCache == null) {
                catCache = new List<IFilterBy<Element, Parameter, object>>();
            }
            // For example, a category with 3 cached filters yields the 14 built-ins followed by
            // those 3, 17 in all; an unknown category yields only the 14.
            return _builtInFilters.Concat(catCache).ToList();

        }
        #endregion

    }
}
