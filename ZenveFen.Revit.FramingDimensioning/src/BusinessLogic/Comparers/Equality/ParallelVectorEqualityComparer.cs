/*
 * Equates direction vectors that IsParallel accepts within a tolerance of 0.0001.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
  public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
  {
    private IEqualityComparer<XYZ> _pointEqualityComparer;

    /// <summary>
    /// The default precision of 4 is passed to PointEqualityComparer, which this class uses only
    /// for hashing.
    /// </summary>
    public ParallelVectorEqualityComparer()
      : this(4)
    {
    }

    public ParallelVectorEqualityComparer(int precision)
      : this(new PointEqualityComparer(precision))
    {
    }

    public ParallelVectorEqualityComparer(IEqualityComparer<XYZ> pointComprarer)
    {
      _pointEqualityComparer = pointComprarer;
    }

    public bool Equals(XYZ direction1, XYZ direction2)
    {
      return direction1.IsParallel(direction2, 0.0001);
    }

    public int GetHashCode(XYZ direction)
    {
      // XOR of the hashes of a vector and its negation gives v and -v the same hash.
      return _pointEqualityComparer.GetHashCode(direction) ^
             _pointEqualityComparer.GetHashCode(-direction);
    }
  }
}
