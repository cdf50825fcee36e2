using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality.Logical
{
  /// <summary>
  /// Items are equal when any inner comparer says they are; with no comparers nothing is equal.
  /// </summary>
  public class OrEqualityComparer<T> : IEqualityComparer<T>
  {
    public OrEqualityComparer(IEnumerable<IEqualityComparer<T>> comparers)
    {
      Comparers = comparers;
    }

    public IEnumerable<IEqualityComparer<T>> Comparers { get; private set; }

    public bool Equals(T measurement1, T measurement2)
    {
      var compareResult = false;
      foreach (var comparer in Comparers)
      {
        compareResult = compareResult || comparer.Equals(measurement1, measurement2);
        if (compareResult)
        {
          break;
        }
      }

      return compareResult;
    }

    public int GetHashCode(T obj)
    {
      // Items equal under only one inner comparer can differ in the others' hashes, so no inner
      // hash may go into it: all items share one hash and Equals alone tells them apart.
      return 0;
    }
  }
}
