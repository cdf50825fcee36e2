/*
 * Pairs a key with an existing sequence so both can be passed on as a LINQ IGrouping; the sequence
 * reference is kept as given, and each enumeration reads it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public class MyGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly TKey key;
        private readonly IEnumerable<TElement> values;

        public MyGrouping(TKey key, IEnumerable<TElement> values)
        {
            // The key may be null; only the sequence is checked.
            if (values == null) throw new ArgumentNullException("values");

            this.key = key;
            this.values = values;
        }

        public TKey Key { get { return key; } }

        public IEnumerator<TElement> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
