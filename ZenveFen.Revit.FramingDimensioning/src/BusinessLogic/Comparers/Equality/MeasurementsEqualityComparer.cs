/*
 * Treats two measurements as equal when they have the same segment count and length and their
 * segment points line up pairwise along the measurement direction. The second measurement may run
 * in the opposite order. GetHashCode folds in both signs of each direction, so a reversed
 * measurement shares a hash with its counterpart.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
  public class MeasurementsEqualityComparer : IEqualityComparer<Measurement>
  {
    private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
    
    public MeasurementsEqualityComparer()
    {
      _pointEqualityComparer = new PointEqualityComparer();
    }

    [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField"), SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    public bool Equals(Measurement measurement1, Measurement measurement2)
    {
      if (measurement1.TotalSegements != measurement2.TotalSegements)
      {
        return false;
      }

      if (!DoubleUtilities.IsDoublesEqual(measurement1.MeasureLength, measurement2.MeasureLength))
      {
        return false;
      }

      var measurementsDirection = measurement1.Direction;

      // Any difference between the normalized order directions reverses the second measurement's
      // points, so two opposite runs are paired end for end.
      var isOrderNeedFlip = !measurement1.OrderDirection.Normalize().IsAlmostEqualTo(measurement2.OrderDirection.Normalize());

      // The plane through the first measurement's first point contains both the direction and the
      // order direction. Projecting onto it drops any offset perpendicular to both.
      var plane = PlaneUtils.NewPlane(measurement1.OrderDirection.CrossProduct(measurementsDirection), measurement1.FirstMeasure);

      IEnumerable<XYZ> points2 = isOrderNeedFlip
                                                ? measurement2.MeasureSegments.Keys.Reverse()
                                                : measurement2.MeasureSegments.Keys;

      using (var enumerator1 = measurement1.MeasureSegments.Keys.GetEnumerator())
      using (var enumerator2 = points2.GetEnumerator())
      {
        // Pairing stops at the end of the shorter key sequence. Each pair may differ only along
        // the measurement direction, or the measurements count as different.
        while (enumerator1.MoveNext() && enumerator2.MoveNext())
        {
          var point1 = enumerator1.Current;
          var point2 = plane.Project(enumerator2.Current);

          var actualDirection = (point1 - point2).Normalize();
          if (!measurementsDirection.IsParallel(actualDirection))
          {
            return false;
          }
        }
      }

      return true;
    }

    [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
    public int GetHashCode(Measurement measureLinesSet)
    {
      // Hashing each vector together with its negation makes the hash independent of sign, which
      // matches Equals accepting a reversed order.
      return _pointEqualityComparer.GetHashCode(measureLinesSet.OrderDirection) ^
             _pointEqualityComparer.GetHashCode(-measureLinesSet.OrderDirection) ^
             _pointEqualityComparer.GetHashCode(measureLinesSet.Direction) ^
             _pointEqualityComparer.GetHashCode(-measureLinesSet.Direction) ^
             measureLinesSet.TotalSegements;
    }
  }
}
