/*
 * Negates another filter: an item belongs exactly when the wrapped filter rejects it. Reset is
 * empty and is not passed on to the wrapped filter.
 */
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters
{
    public class InverseFilter<T> : IFilter<T>
    {
        private IFilter<T> _filterToInverse;

        public string Name { get; set; }

        public string Guid { get; set; }

        public InverseFilter(IFilter<T> filterToInverse)
        {
            _filterToInverse = filterToInverse;
        }

        public bool Belongs(T item)
        {
            return !_filterToInverse.Belongs(item);
        }

        public void Reset()
        { }
    }
}
