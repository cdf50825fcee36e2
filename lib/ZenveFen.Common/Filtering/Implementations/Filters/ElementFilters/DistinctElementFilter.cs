/*
 * Stateful filter: the first Belongs call for an element id returns true and later calls return
 * false, because HashSet.Add reports whether the id was new.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets each element through once (by its id) until Reset.
    /// </summary>
    public class DistinctElementFilter : IFilter<Element>
    {
        private readonly HashSet<int> _seen = new HashSet<int>();

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            // A null element never passes and is not recorded.
            return item != null && _seen.Add(item.Id.IntegerValue);
        }

        public void Reset()
        {
            _seen.Clear();
        }
    }
}
