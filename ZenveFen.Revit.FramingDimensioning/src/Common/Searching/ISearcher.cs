/*
 * Search takes a sequence of items and returns a sequence of the same item type.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
  public interface ISearcher<T>
  {
    IEnumerable<T> Search(IEnumerable<T> items);
  }
}
