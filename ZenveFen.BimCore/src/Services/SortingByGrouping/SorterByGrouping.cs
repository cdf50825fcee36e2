/*
 * Sorts elements by several keys in priority order by grouping rather than comparing whole
 * records. Each key is wrapped in a Sorter, and the Sorters are chained: the first groups all
 * items, orders the groups by key and hands each group to the next Sorter. The last Sorter keeps
 * the members of each group in input order.
 */
using System.Linq;
using System.Collections.Generic;

using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.Common.Grouping;
using ZenveFen.Utilities.Comparers;
using System.Data.SqlClient;

namespace ZenveFen.BimCore.Services.SortingByGrouping
{
    public class SorterByGrouping : IValueProvider<IEnumerable<IBimElement>, IEnumerable<IBimElement>>
    {
        private Sorter<IBimElement> _sorter;
        public SorterByGrouping(
            List<ISortingKeyProvider<IBimElement>> sortAndGroupProviders)
        {
            List<Sorter<IBimElement>> sorters = new List<Sorter<IBimElement>>();
            sortAndGroupProviders.ForEach(x => sorters.Add(new Sorter<IBimElement>(x)));
            // Links run from the back: with three keys, sorters[1] points to sorters[2], then
            // sorters[0] to sorters[1]; an empty key list makes sorters[0] throw.
            for (int i = sorters.Count - 2; i >= 0; i--)
            {
                sorters[i].NextSorter = sorters[i + 1];
            }
            _sorter = sorters[0];
        }
        public IEnumerable<IBimElement> Provide(IEnumerable<IBimElement> items)
        {
            // A sorter of the chain that throws returns its own items unsorted, so none is lost.
            return _sorter.Provide(items);
        }
    }
    public class Sorter<T> : IValueProvider<IEnumerable<T>, IEnumerable<T>>
    {
        private ISortingKeyProvider<T> _keyProvider;
        public Sorter<T> NextSorter { get; set; } = null;
        public Sorter(ISortingKeyProvider<T> keyProvider) 
        { 
           _keyProvider = keyProvider;
        }
        public IEnumerable<T> Provide(IEnumerable<T> items) 
        {
            var result = new List<T>();
            try
            {
                // Null keys become an empty string so they form one group; for items x, y, z with
                // keys "1", null, "1" the groups are "1" holding x and z, and "" holding y.
                var groups = items.GroupBy(x => _keyProvider.Provide(x)??"");
                // The grouping is deferred, so Any and the ordering each run it again and call the
                // key provider again for every item.
                if (groups.Any())
                {
                    if (_keyProvider.Order == SortOrder.Descending)
                    {
                        groups = groups.OrderByDescending(x => x.Key, new AlphanumComparatorIvariantCultureInfo<object>());
                    }
                    else
                    {
                        groups = groups.OrderBy(x => x.Key, new AlphanumComparatorIvariantCultureInfo<object>());
                    }
                    foreach (var group in groups)
                    {
                        result.AddRange(NextSorter == null ? group.ToList() : NextSorter.Provide(group.ToList()));
                    }
                }
            }
            catch
            {
                // If anything throws, the input is returned unsorted.
                return items;
            }
            return result;
        }
    }
}
