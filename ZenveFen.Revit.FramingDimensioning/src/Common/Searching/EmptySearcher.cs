/*
 * Pass-through searcher: returns the given sequence itself, without filtering or copying it.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
    public class EmptySearcher<T> : ISearcher<T>
    {
        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items;
        }
    }
}
