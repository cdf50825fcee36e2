/*
 * Decides whether two dimension measurements are the same, starting with cheap checks: segment
 * count, parallel order directions, and overall span length within tolerance. Then every segment
 * key of y must be found in x, and every element id in y's segments must appear among x's
 * segments. The hash uses only the direction, its negation, the span length and the segment count.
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
    public class MeasurementEqualityComparer : IEqualityComparer<Measurement>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        private readonly IEqualityComparer<double> _doubleEqualityComparer;

        public MeasurementEqualityComparer()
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

            // Only y's keys are looked up, through x.ContainsSegment.
            bool containsSegments = y.MeasureSegments.Keys.All(s => x.ContainsSegment(s));

            if (containsSegments)
            {
                // Any exception in the element-id check is swallowed, and the result then rests on
                // segment containment alone.
                try
                {
                    bool containsReferenceIds = y.MeasureSegments.Values.All(s => x.MeasureSegments.Values.Any(z => z.ElementId == s.ElementId));

                    if (!containsReferenceIds)
                        return false;
                }
                catch { }
            }

            return containsSegments;
        }

        public int GetHashCode(Measurement measurement)
        {
            // Hashing OrderDirection together with its negation gives opposite directions the same
            // hash, in line with the IsParallel test in Equals; for example (1,0,0) and (-1,0,0)
            // hash alike.
            return _pointEqualityComparer.GetHashCode(measurement.OrderDirection) ^
                   _pointEqualityComparer.GetHashCode(-measurement.OrderDirection) ^
                   _doubleEqualityComparer.GetHashCode((measurement.FirstMeasure - measurement.LastMeasure).GetLength()) ^
                   measurement.TotalSegements;
        }
    }
}
