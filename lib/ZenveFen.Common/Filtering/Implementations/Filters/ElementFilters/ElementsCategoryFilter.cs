using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an element through when its category is one of the given ones (by their ids).
    /// </summary>
    public class ElementsCategoryFilter : IFilter<Element>
    {
        private readonly List<int> _categoryIds;

        public ElementsCategoryFilter(List<int> categoryIds)
        {
            _categoryIds = categoryIds;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            return item?.Category != null && _categoryIds.Contains(item.Category.Id.IntegerValue);
        }

        public void Reset()
        {
        }
    }
}
