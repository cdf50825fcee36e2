/*
 * Matches items whose text equals a fixed criterion, ignoring case under invariant culture rules.
 */
using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters
{
    public class TextEqualFilter : IFilter
    {
        private string _criteria;

        public string Name { get; set; }

        public string Guid { get; set; }

        public TextEqualFilter(string criteria)
        {
            // A null criterion is rejected at construction, while an empty one is allowed.
            if (criteria == null)
            {
                throw new ArgumentNullException();
            }

            _criteria = criteria ?? string.Empty;
        }

        public bool Belongs(object item)
        {
            // A null item is compared as the empty string, so it matches only an empty criterion;
            // "Beam" matches both "BEAM" and "beam".
            string textItem = string.Empty;
            if (item != null)
            {
                textItem = item.ToString();
            }
            return _criteria.Equals(textItem, StringComparison.InvariantCultureIgnoreCase);
        }

        public void Reset()
        { }
    }
}
