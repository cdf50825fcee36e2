/*
 * Collects the shared parameters bound in a document, merged by parameter id, together with the
 * categories each was found in. The categories come from the document's existing shared parameter
 * bindings. Each category the predicate allows is then sampled through one instance and one
 * element type, and the matches are folded into a dictionary keyed by parameter id. Provide is
 * virtual so that a subclass can cache the result.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers.ParameterProviders
{
    public partial class DocumentSharedParameterProvider : ISharedParameterProvider
    {
        private IProvider<Document> _documentProvider;

        public DocumentSharedParameterProvider(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        /// <summary>
        /// Samples every bound category.
        /// </summary>
        public IEnumerable<ParameterWithCategories> Provide()
        {
            return Provide(i => true);
        }

        public virtual IEnumerable<ParameterWithCategories> Provide(Func<int, bool> categoryAllower)
        {
            return GetSharedParameters(categoryAllower);
        }

        public IEnumerable<ParameterWithCategories> GetSharedParameters(Func<int, bool> categoryAllower)
        {
            // Keyed by integer parameter id, so a parameter found in several categories yields a
            // single entry.
            var parameterByIdDictionary = new Dictionary<int, ParameterWithCategories>();
            var categories = GetCategoriesForSharedParameters();
            var parameterNames = new List<string>();
            foreach(var category in categories)
            {
                if (!categoryAllower.Invoke(category))
                {                    
                    continue;
                }
                
                // The document is provided again for each category; only categories with at least
                // one element or element type add parameters.
                foreach (var pair in GetParmetersFromCategory(_documentProvider.Provide(), category))
                {
                    var parameter = pair.Item1;
                    var isTypeParameter = pair.Item2;
                    parameterNames.Add(parameter.Definition.Name);
                    // The first sighting fixes the entry's type-parameter flag, and later
                    // sightings only add their category. A parameter with id 10 seen in categories
                    // 1 and 2 gives one entry with categories {1, 2} and the flag from whichever
                    // category was read first.
                    if (!parameterByIdDictionary.ContainsKey(parameter.Id.IntegerValue))
                    {
                        parameterByIdDictionary.Add(parameter.Id.IntegerValue, new ParameterWithCategories(new HashSet<int>(), parameter, isTypeParameter));
                    }
                    parameterByIdDictionary[parameter.Id.IntegerValue].Categories.Add(category);
                }

            }
            // The dictionary is filled completely before returning, so the document is read once
            // per call; the order of the values is not defined.
            return parameterByIdDictionary.Values;
        }

        /// <summary>
        /// Reads shared parameters from the first instance and the first element type of the category,
        /// marking each pair as a type parameter or not.
        /// </summary>
        private IEnumerable<Tuple<Parameter, bool>> GetParmetersFromCategory(Document document, int category)
        {
            // Turns the integer back into an ElementId so the collectors can filter by category.
            var bic = new ElementId(category);
            // FirstOrDefault gives null when the category has no element types, and
            // GetSharedParametersFromElement turns that null into an empty sequence.
            var typeElement = (new FilteredElementCollector(document)
                                              .OfCategoryId(bic)
                                              .WhereElementIsElementType())
                                              .FirstOrDefault();

            var instanceElement = (new FilteredElementCollector(document)
                                                  .OfCategoryId(bic)
                                                  .WhereElementIsNotElementType())
                                                  .FirstOrDefault();

            // With neither an instance nor a type in the document the category adds nothing.
            return GetSharedParametersFromElement(instanceElement).Select(par => new Tuple<Parameter, bool>(par, false))
                .Concat(GetSharedParametersFromElement(typeElement).Select(par => new Tuple<Parameter, bool>(par, true)));
        }

        /// <summary>
        /// Keeps the shared entries of the element's ordered parameter list; a null element yields
        /// nothing.
        /// </summary>
        private IEnumerable<Parameter> GetSharedParametersFromElement(Element element)
        {
            if (element != null)
            {
                return (element.GetOrderedParameters()
                               .Where(p => p.IsShared));
            }

            return Enumerable.Empty<Parameter>();

        }

        /// <summary>
        /// Unites the categories of every existing shared parameter binding, so a category bound by
        /// several parameters appears only once.
        /// </summary>
        private HashSet<int> GetCategoriesForSharedParameters()
        {
            var document = _documentProvider.Provide();
            var result = new HashSet<int>();
            var existingSharedParameterBingings = SharedParameterUtils.CollectExistingSharedParameterBindigs(document);
            foreach (ParameterBindingInformation binding in existingSharedParameterBingings)
            {
                var ids = GetCategoriesOfParameterBinding(binding.BindingType);
                result.UnionWith(ids);
            }
            return result;
        }
    }
}
