/*
 * Serves grouping options for elements through four repository interfaces, either as full comparer
 * models or as lightweight views that keep only id, name and category set. The constructor first
 * builds a fixed list of built-in comparers, then turns each parameter filter cached per category
 * in the injected repository into a comparer model tied to that one category. These models are
 * kept three ways: per category, as a flat list of parameter models, and as one combined list with
 * built-ins first. The category-set views are projections of the same models. Only the constructor
 * fills this state, so later changes in the source repository are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// Members for the comparer-model interfaces are explicit, so a caller holding the class type
    /// gets the category-set versions of Get() and Get(string).
    /// </summary>
    public class MeasureGroupRepository : IGetRepositoryWithCategory<DisplayModel<HashSet<int>>>
        , IGetRepositoryWithMaybe<DisplayModel<HashSet<int>>>
        , IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>>
        , IGetRepositoryWithMaybe<DisplayModel<ElementComparerModel>>
    {
        private readonly ISmartDimensionsAvailableParameterFilters _parametersRepository;
        /// <summary>
        /// The category set {-1} given to every built-in model, marking it as not tied to a real
        /// category; all built-ins share this single instance.
        /// </summary>
        private readonly HashSet<int> _emptyCategorySet;
        /// <summary>
        /// Keyed by category id; each list holds the models built from that category's parameter
        /// filters, in the order the source repository enumerates them.
        /// </summary>
        private Dictionary<int, List<DisplayModel<ElementComparerModel>>> _cachedParametersByCategory = new Dictionary<int, List<DisplayModel<ElementComparerModel>>>();
        private List<DisplayModel<ElementComparerModel>> _builtInModels = new List<DisplayModel<ElementComparerModel>>();
        private List<DisplayModel<ElementComparerModel>> _allParameterModels = new List<DisplayModel<ElementComparerModel>>();

        /// <summary>
        /// Built-in models followed by all parameter models; backs both Get() overloads and the
        /// category-set id lookup.
        /// </summary>
        private List<DisplayModel<ElementComparerModel>> _allModels = new List<DisplayModel<ElementComparerModel>>();

        public MeasureGroupRepository(ISmartDimensionsAvailableParameterFilters parametersRepository)
        {
            this._parametersRepository = parametersRepository;
            this._emptyCategorySet = new HashSet<int>() { -1 };
            // Must run after _emptyCategorySet is assigned, because the built-in models capture
            // that set when they are created.
            Initalize();
        }

        private void Initalize()
        {
            this._builtInModels = GetCustomGroupModels().ToList();
            foreach (var kvp in this._parametersRepository.CachedParametersByCategory)
            {
                var categoryId = kvp.Key;
                foreach (var parameterFilter in kvp.Value)
                {
                    // The category set holds only the category the filter came from, and elements
                    // are compared through the filter's value provider.
                    var model = new ElementComparerModel(new HashSet<int> { categoryId },
                        new ElementEqualityComparerParameterValueProvider(parameterFilter.ValueProvider));
                    // The filter's Guid becomes the model id that the Get(string id) lookups match
                    // against.
                    var displayModel = DisplayModel.Create(parameterFilter.Guid, parameterFilter.Name, model);
                    this._allParameterModels.Add(displayModel);
                    if (this._cachedParametersByCategory.ContainsKey(categoryId))
                    {
                        this._cachedParametersByCategory[categoryId].Add(displayModel);
                    }
                    else
                    {
                        this._cachedParametersByCategory[categoryId] = new List<DisplayModel<ElementComparerModel>> { displayModel };
                    }
                }
            }
            this._allModels.AddRange(this._builtInModels);
            this._allModels.AddRange(this._allParameterModels);
        }

        #region IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> Members

        /// <summary>
        /// Reuses the comparer-model lookup and keeps only id, name and categories, so the result
        /// matches it entry for entry and in the same order.
        /// </summary>
        List<DisplayModel<HashSet<int>>> IGetRepositoryWithCategory<DisplayModel<HashSet<int>>>.GetForCatagory(int categoryId)
        {
            return ((IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>>)this).GetForCatagory(categoryId).Select(m => DisplayModel.Create(m.Id, m.Name, m.Value.Categories)).ToList();
        }
        #endregion

        #region IGetRepositoryWithMaybe<DisplayModel<HashSet<int>>> Members

        /// <summary>
        /// Returns new category-set models for all entries, built-ins first and then parameter
        /// models.
        /// </summary>
        public List<DisplayModel<HashSet<int>>> Get()
        {
            return this._allModels.Select(m => DisplayModel.Create(m.Id, m.Name, m.Value.Categories)).ToList();
        }

        public Maybe<DisplayModel<HashSet<int>>> Get(string id)
        {
            // string Equals is ordinal and case-sensitive; with a duplicate id the first entry
            // wins, and built-ins come first in _allModels.
            var maybeDisplayModel = this._allModels.FirstOrDefault(m => m.Id.Equals(id));
            return maybeDisplayModel == null
                ? Maybe<DisplayModel<HashSet<int>>>.None()
                : Maybe<DisplayModel<HashSet<int>>>.Some(DisplayModel.Create(maybeDisplayModel.Id, maybeDisplayModel.Name, maybeDisplayModel.Value.Categories));
        }
        #endregion

        #region IGetRepositoryWithMaybe<DisplayModel<ElementComparerModel>> Members

        List<DisplayModel<ElementComparerModel>> IGetRepositoryWithMaybe<DisplayModel<ElementComparerModel>>.Get()
        {
            // ToList hands out a new list, so callers can add or remove entries without changing
            // the repository, though the models themselves are shared.
            return this._allModels.ToList();
        }

        Maybe<DisplayModel<ElementComparerModel>> IGetRepositoryWithMaybe<DisplayModel<ElementComparerModel>>.Get(string id)
        {
            // Parameter models are searched before built-ins here, the reverse of the order in
            // _allModels, so an id present in both returns the parameter model.
            foreach (var kvp in this._cachedParametersByCategory)
            {
                var filter = kvp.Value.Find(x => x.Id.Equals(id));
                if (filter != null)
                {
                    return Maybe<DisplayModel<ElementComparerModel>>.Some(filter);
                }
            }
            var maybeBuiltInModel = this._builtInModels.Find(x => x.Id.Equals(id));
            return maybeBuiltInModel != null
                ? Maybe<DisplayModel<ElementComparerModel>>.Some(maybeBuiltInModel)
                : Maybe<DisplayModel<ElementComparerModel>>.None();
        }
        #endregion

        #region IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> Members

        List<DisplayModel<ElementComparerModel>> IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>>.GetForCatagory(int categoryId)
        {
            // A category with no cached filters gets an empty list of parameter models but still
            // receives every built-in model.
            this._cachedParametersByCategory.TryGetValue(categoryId, out var categoryModels);
            if (categoryModels == null)
            {
                categoryModels = new List<DisplayModel<ElementComparerModel>>();
            }
            // Built-ins always come first: a category with two parameter filters yields the 18
            // built-in models followed by those two.
            return this._builtInModels.Concat(categoryModels).ToList();
        }
        #endregion

        /// <summary>
        /// Builds the fixed grouping options offered for every category: none, type, id, category,
        /// host category, family and type name, several type-level built-in parameters, and
        /// front-in-view.
        /// </summary>
        private IEnumerable<DisplayModel<ElementComparerModel>> GetCustomGroupModels()
        {
            var displayModels = new List<DisplayModel<ElementComparerModel>>
                {
                    new DisplayModel<ElementComparerModel>(string.Empty,
                        "None",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementEmptyEqualityComparer()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Type",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementBySymbolEqualityComparer()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Id",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementEqualityComparerByBuiltInParam(BuiltInParameter.ID_PARAM)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Category",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementByCategoryEqualityComparer()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Host Category",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementByHostCategoryEqualityComparer()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Family Name",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementEqualityComparerByFamilyName()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Type Name",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementEqualityComparerByTypeName()))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Assembly Code",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.UNIFORMAT_CODE)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Assembly Description",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.UNIFORMAT_DESCRIPTION)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Description",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_DESCRIPTION)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Keynote",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.KEYNOTE_PARAM)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Model",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_MODEL)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Type Comments",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Type Mark",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_TYPE_MARK)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Cost",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_COST)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "Manufacturer",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_MANUFACTURER)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        "URL",
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_URL)))

                    , new DisplayModel<ElementComparerModel>(string.Empty,
                        ElementIsFrontInViewEqualityComparer.GetName(),
                        new ElementComparerModel(_emptyCategorySet,
                        new ElementIsFrontInViewEqualityComparer()))
                };
            // Each id starts empty and gets its 1-based position appended, so ids run from "1" for
            // None to "18" for the front-in-view entry; inserting or reordering entries changes
            // the ids of those after it.
            var i = 1;
            foreach (var displayModel in displayModels)
            {
                displayModel.Id += i++;
            }
            return displayModels;
        }
    }
}
