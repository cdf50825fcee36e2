using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Applies the stored rules of a types filter to elements, with the filters-by that are
    /// available for them. A rule whose filter-by is not available (the "None" one included) takes
    /// no part; with no rule taking part every element is allowed. The rules that take part read as
    /// first, then the rest: first op2 (second op3 (third)).
    /// </summary>
    public class TypesFilterInstance
    {
        private readonly TypesFilter _typesFilter;
        private readonly List<IFilterBy<Element, Parameter, object>> _availableFilters;
        private readonly List<ICriteriaComparer<Element, Parameter, object>> _criteriaComparers =
            new List<ICriteriaComparer<Element, Parameter, object>> { new IsStringEqual<Element, Parameter>() };

        public TypesFilterInstance(TypesFilter typesFilter, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            _typesFilter = typesFilter;
            _availableFilters = availableFilters ?? new List<IFilterBy<Element, Parameter, object>>();
        }

        /// <summary>
        /// The rules applied with the filters by the type parameters of the document's family types.
        /// </summary>
        public TypesFilterInstance(TypesFilter typesFilter, Document doc)
            : this(typesFilter, GetTypeParameterFilters(doc))
        {
        }

        private static List<IFilterBy<Element, Parameter, object>> GetTypeParameterFilters(Document doc)
        {
            if (doc == null)
            {
                return new List<IFilterBy<Element, Parameter, object>>();
            }

            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToElements()
                .SelectMany(x => x.Parameters)
                .Where(ElementFilterByFactory.IsValidParameterForFiltering)
                .GroupBy(x => x.Definition.Name)
                .Select(x => (IFilterBy<Element, Parameter, object>)ElementFilterByFactory.GetParameterFilter(x.First(), doc, true))
                .ToList();
        }

        /// <summary>
        /// An id of the rules: the same rules give the same id, so that what was filtered by them
        /// can be kept and found again.
        /// </summary>
        public virtual string GetUid()
        {
            return string.Join("|", _typesFilter.Filters.Select(x => x.FilterByGuid + ";" + x.FilterCriteriaGuid + ";" + x.Criteria + ";" + x.BooleanOperation));
        }

        public virtual bool AllowElement(Element element)
        {
            var none = new EmptyFilterBy<Element, Parameter>().Guid;
            var rules = _typesFilter.Filters
                .Where(rule => rule.FilterByGuid != none)
                .Select(rule => new { Rule = rule, FilterBy = _availableFilters.Find(f => f.Guid == rule.FilterByGuid) })
                .Where(r => r.FilterBy != null)
                .ToList();

            if (rules.Count == 0)
            {
                return true;
            }

            bool result = Meets(element, rules[rules.Count - 1].Rule, rules[rules.Count - 1].FilterBy);
            for (int i = rules.Count - 2; i >= 0; i--)
            {
                bool meets = Meets(element, rules[i].Rule, rules[i].FilterBy);
                result = rules[i + 1].Rule.BooleanOperation == FilterBooleanOperation.Or
                    ? meets || result
                    : meets && result;
            }

            return result;
        }

        private bool Meets(Element element, PersistedFilterWithBooleanOperation rule, IFilterBy<Element, Parameter, object> filterBy)
        {
            var comparer = _criteriaComparers.Find(c => c.Guid == rule.FilterCriteriaGuid) ?? _criteriaComparers[0];
            return comparer.Compare(filterBy.ValueProvider.Provide(element), rule.Criteria);
        }
    }
}
