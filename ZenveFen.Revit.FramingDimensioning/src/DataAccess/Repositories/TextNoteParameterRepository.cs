/*
 * Exposes parameter choices as DisplayModel items, taken once from an
 * AvailableParameterFiltersRepository when the object is built. Three caches are kept: a flat list
 * made unique by Id, lists per category id, and the built-in parameters. Get returns the flat
 * cache, while the id lookup searches the category lists and then the built-ins. Category queries
 * put the built-ins before the category's own entries. Evaluating a parameter on an element goes
 * back to the source repository and its value provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Model;
using ZenveFen.CollectionExtensions;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.Common.Providers.ParameterProviders;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Repository.Repositories.Interfaces;


namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class TextNoteParameterRepository : IGetRepositoryWithCategory<DisplayModel>, IGetRepositoryWithMaybe<DisplayModel>
    {
        private AvailableParameterFiltersRepository _availableParameterFiltersRepository;

        /// <summary>
        /// The flat list is unique by Id and is returned by Get.
        /// </summary>
        private List<DisplayModel> _cached;
        /// <summary>
        /// Holds per-category lists keyed by category id.
        /// </summary>
        private Dictionary<int, List<DisplayModel>> _cachedParametersByCategory = new Dictionary<int, List<DisplayModel>>();
        /// <summary>
        /// Holds the built-in entries, which come first in category results.
        /// </summary>
        private List<DisplayModel> _builtInParameters = new List<DisplayModel>();

        public TextNoteParameterRepository(AvailableParameterFiltersRepository availableParameterFiltersRepository)
        {
            _availableParameterFiltersRepository = availableParameterFiltersRepository;

            _cached = _availableParameterFiltersRepository
                        .Get()
                        .Select(x => new DisplayModel(x.Guid, x.Name))
                        .ToList();

            // Duplicate Ids are removed so each Id appears once in the flat list.
            _cached = _cached
                        .DistinctByExt(x => x.Id)
                        .ToList();

            foreach (var kvp in _availableParameterFiltersRepository.CachedParametersByCategory)
            {
                _cachedParametersByCategory.Add(kvp.Key,
                        kvp.Value
                            .Select(x => new DisplayModel(x.Guid, x.Name))
                            .ToList());
            }

            foreach (var builtInParameter in _availableParameterFiltersRepository.BuiltInFilters)
                _builtInParameters.Add(new DisplayModel(builtInParameter.Guid, builtInParameter.Name));
        }

        public List<DisplayModel> Get()
        {
            // The same list instance is returned each time, so changes a caller makes to it show
            // up in later calls.
            return _cached;
        }

        public Maybe<DisplayModel> Get(string id)
        {
            // Category lists are searched in dictionary order and the first match wins; the
            // built-ins are searched only after that.
            foreach (var kvp in _cachedParametersByCategory)
            {
                var foundValue = kvp.Value.Find(x => x.Id == id);
                if (foundValue != null)
                    return Maybe<DisplayModel>.Some(foundValue);
            }

            foreach (var builtIn in _builtInParameters)
                if(builtIn.Id == id)
                    return Maybe<DisplayModel>.Some(builtIn);
            

            return Maybe<DisplayModel>.None();
        }

        public object EvaluateParameter(string id, Element element)
        {
            // Returns null when no filter exists for the id.
            var filterOption = _availableParameterFiltersRepository.Get(id);
            if (filterOption.HasValue)
                return filterOption.Value.ValueProvider.Provide(element);

            return null;
        }

        public static TextNoteParameterRepository GetRepository(Document doc)
        {

            // Builds the whole chain for one document: shared parameter provider, available
            // parameters provider, filters repository, then this repository.
            return new TextNoteParameterRepository(new AvailableParameterFiltersRepository(new SmartDimensionsAvailableParametersProvider(doc, new DocumentSharedParameterProvider(new QuickProvider<Document>(doc))), doc));

        }

        public List<DisplayModel> GetForCatagory(int categoryId)
        {
            // An unknown category gives a copy of the built-ins only. Otherwise, with built-ins
            // [A, B] and category entries [C], the result is [A, B, C].
            if (!_cachedParametersByCategory.ContainsKey(categoryId))
                return _builtInParameters.ToList();

            return _builtInParameters
                    .Concat(_cachedParametersByCategory[categoryId])
                    .ToList();
        }
    }
}
