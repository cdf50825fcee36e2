/*
 * Wraps any Func<Element, bool> as an IFilter, so an ad-hoc test can sit beside the other element
 * filters. It keeps no state, so Reset does nothing.
 */
using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an element through when the predicate holds for it.
    /// </summary>
    public class ElementPredicateFilter : IFilter<Element>
    {
        private readonly Func<Element, bool> _predicate;

        public ElementPredicateFilter(Func<Element, bool> predicate)
        {
            _predicate = predicate;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            // A null predicate, or one that throws, fails here at filtering time rather than at
            // construction.
            return _predicate(item);
        }

        public void Reset()
        {
        }
    }
}
