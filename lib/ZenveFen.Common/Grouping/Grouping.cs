using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Common.Grouping
{
    /// <summary>
    /// A group of elements under one key, as GroupBy makes them, made from a key and its elements.
    /// </summary>
    public class Grouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly List<TElement> _elements;

        public Grouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            _elements = elements.ToList();
        }

        public TKey Key { get; }

        public IEnumerator<TElement> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
