/*
 * Lists the shared parameters of a fixed set of elements, reading only the first element of each
 * category the allower accepts. Each parameter found becomes a ParameterWithCategories that holds
 * just that one category and is flagged as not a type parameter. The result is built lazily, so
 * the elements are scanned again on each enumeration.
 */
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    public class ElementsSharedParameterProvider : ISharedParameterProvider
    {
        private IEnumerable<Element> _elements;

        public ElementsSharedParameterProvider(IEnumerable<Element> elements)
        {
            _elements = elements;
        }

        public IEnumerable<ParameterWithCategories> Provide()
        {
            // Accepts every category.
            return Provide(i => true);
        }

        public IEnumerable<ParameterWithCategories> Provide(Func<int, bool> categoryAllower)
        {
            var searchedCategories = new HashSet<int>();

            foreach (var element in _elements)
            {
                var categoryId = element.Category.Id.IntegerValue;
                // Later elements of a category already read are skipped. For elements in
                // categories A, A and B, only the first A and the B are read, so a parameter
                // shared by A and B is yielded twice, once per category.
                if (searchedCategories.Contains(categoryId))
                {
                    continue;
                }
                // A rejected category is never recorded, so the allower is called again for each
                // of its elements.
                if (!categoryAllower(categoryId))
                {
                    continue;
                }
                
                searchedCategories.Add(categoryId);
                var sharedParameters = GetSharedParameters(element);
                foreach (var parameter in sharedParameters)
                {
                    yield return new ParameterWithCategories(new HashSet<int>() { categoryId }, parameter, false);
                }
            }
        }

        private IEnumerable<Parameter> GetSharedParameters(Element element)
        {
            return element.GetOrderedParameters()
                                  .Where(p => p.IsShared);
        }
    }
}
