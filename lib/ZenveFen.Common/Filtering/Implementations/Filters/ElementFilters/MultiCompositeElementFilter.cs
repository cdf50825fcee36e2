/*
 * Combines composition filters with OR, and Reset passes on to each of them.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an element through when any of its composite filters does.
    /// </summary>
    public class MultiCompositeElementFilter : IMultiCompositionFilter<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// The list is reachable only through an IMultiCompositionFilter&lt;Element&gt; reference,
        /// and it is the live list, so adding to it changes this filter.
        /// </summary>
        List<ICompositionFilter<Element>> IMultiCompositionFilter<Element>.Filters => _filters;

        private readonly List<ICompositionFilter<Element>> _filters = new List<ICompositionFilter<Element>>();

        public bool Belongs(Element item)
        {
            // Any stops at the first filter that accepts, so later filters are not called, and
            // with no filters nothing passes.
            return _filters.Any(f => f.Belongs(item));
        }

        public void Reset()
        {
            _filters.ForEach(f => f.Reset());
        }
    }
}
