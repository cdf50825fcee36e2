/*
 * ConstructFilter drops rules that cannot be used and pairs each remaining rule with its
 * filter-by. RulesFilter then evaluates the rules right to left. Each rule's value comes from its
 * filter-by's ValueProvider and is checked against the stored criteria by a comparer chosen by
 * GUID.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Turns stored filtering rules into the filter they describe, with the filters-by that are
    /// available. A rule whose filter-by is not available ("None" included) takes no part; with
    /// none taking part every element passes. The rules read as first op2 (second op3 (third)).
    /// </summary>
    public static class FilteringRulesConverterToFilter<TElement, TParameter>
    {
        public static IFilter<TElement> ConstructFilter(IFilters rules, List<IFilterBy<TElement, TParameter, object>> availableFilters)
        {
            // The "None" choice is recognized by the GUID of an EmptyFilterBy, so stored rules
            // need no instance to be compared.
            var none = new EmptyFilterBy<TElement, TParameter>().Guid;
            // A null rules object, a null list or a null list of available filters all leave no
            // parts and so give the pass-all filter.
            var parts = (rules?.Filters ?? new List<PersistedFilterWithBooleanOperation>())
                .Where(rule => rule != null && rule.FilterByGuid != none)
                .Select(rule => new RulePart { Rule = rule, FilterBy = availableFilters?.Find(f => f.Guid == rule.FilterByGuid) })
                .Where(p => p.FilterBy != null)
                .ToList();
            if (parts.Count == 0)
            {
                return new EmptyFilter<TElement>();
            }
            return new RulesFilter(parts);
        }

        private class RulePart
        {
            public PersistedFilterWithBooleanOperation Rule;
            public IFilterBy<TElement, TParameter, object> FilterBy;
        }

        private class RulesFilter : IFilter<TElement>
        {
            private readonly List<RulePart> _parts;
            private readonly List<ICriteriaComparer<TElement, TParameter, object>> _comparers =
                new List<ICriteriaComparer<TElement, TParameter, object>> { new IsStringEqual<TElement, TParameter>() };

            public RulesFilter(List<RulePart> parts)
            {
                _parts = parts;
            }

            public string Name { get; set; }

            public string Guid { get; set; }

            public bool Belongs(TElement item)
            {
                // Folding from the last rule back makes the result right-associative, and every
                // rule is evaluated. For rules A, B, C with Or stored on B and And on C, the
                // result is A || (B && C). Each rule's operation joins it to the kept rule before
                // it, so the first rule's operation is never read.
                bool result = Meets(item, _parts[_parts.Count - 1]);
                for (int i = _parts.Count - 2; i >= 0; i--)
                {
                    bool meets = Meets(item, _parts[i]);
                    result = _parts[i + 1].Rule.BooleanOperation == FilterBooleanOperation.Or ? meets || result : meets && result;
                }
                return result;
            }

            public void Reset()
            {
            }

            private bool Meets(TElement item, RulePart part)
            {
                // Only IsStringEqual is available, and a criteria GUID that matches no comparer
                // falls back to it.
                var comparer = _comparers.Find(c => c.Guid == part.Rule.FilterCriteriaGuid) ?? _comparers[0];
                // The filter-by's value provider runs once per rule for each element tested.
                return comparer.Compare(part.FilterBy.ValueProvider.Provide(item), part.Rule.Criteria);
            }
        }
    }
}
