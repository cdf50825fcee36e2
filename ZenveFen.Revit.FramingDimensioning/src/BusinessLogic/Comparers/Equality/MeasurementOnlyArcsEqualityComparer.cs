/*
 * Compares measurements with the same first checks as MeasurementEqualityComparer: segment count,
 * parallel order direction and span length. When y's segment keys are not all found in x, the pair
 * still counts as equal if the two order directions pass AreEqual. The hash is built the same way
 * as in that comparer.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.Geometry.Extensions;
using ZenveFen.Utilities.Comparers;
using ZenveFen.Geometry.Comparers;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class MeasurementOnlyArcsEqualityComparer : IEqualityComparer<Measurement>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        private readonly IEqualityComparer<double> _doubleEqualityComparer;

        public MeasurementOnlyArcsEqualityComparer()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance();
        }

        public bool Equals(Measurement x, Measurement y)
        {
            if (x.TotalSegements != y.TotalSegements)
                return false;

            if (!x.OrderDirection.IsParallel(y.OrderDirection))
                return false;

            if (!_doubleEqualityComparer.Equals((x.FirstMeasure - x.LastMeasure).GetLength(), (y.FirstMeasure - y.LastMeasure).GetLength()))
                return false;

            bool containsSegments = y.MeasureSegments.Keys.All(s => x.ContainsSegment(s));

            // When every segment is found, the element ids must match too; an exception in that
            // check is swallowed, and the pair then counts as equal.
            if (containsSegments)
            {
                try
                {
                    bool containsReferenceIds = y.MeasureSegments.Values.All(s => x.MeasureSegments.Values.Any(z => z.ElementId == s.ElementId));

                    if (!containsReferenceIds)
                        return false;
                }
                catch { }
            }
            else if (!x.OrderDirection.AreEqual(y.OrderDirection))
                return false;

            return true;
        }

        public int GetHashCode(Measurement measurement)
        {
            // Same hash as MeasurementEqualityComparer, so both comparers put measurements in the
            // same buckets.
            return _pointEqualityComparer.GetHashCode(measurement.OrderDirection) ^
                   _pointEqualityComparer.GetHashCode(-measurement.OrderDirection) ^
                   _doubleEqualityComparer.GetHashCode((measurement.FirstMeasure - measurement.LastMeasure).GetLength()) ^
                   measurement.TotalSegements;
        }
    }
}
