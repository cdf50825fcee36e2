/*
 * Merges and filters Measurement objects. JoinMeasurements folds measurements that share a measure
 * line into new combined ones. JoinAllMeasurements folds everything into the first one.
 * FilterUniqueMeasurements drops measurements contained in others and collapses equal ones, and
 * JoinMeasurementsToWholeSystem appends a whole-system element's outermost references to each
 * measurement. JoinAllMeasurements and JoinMeasurementsToWholeSystem change the measurements
 * passed in and throw on empty input.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Utilities
{
    public static class MeasurementUtils
    {
        // Equality comparers.
        private static IEqualityComparer<Measurement> _measurmentEqualityComparer;
        
        static MeasurementUtils()
        {
            _measurmentEqualityComparer = new MeasurementsEqualityComparer();
        }

        /// <summary>
        /// Join all measurements. This methods also check measurements for the same measurement line.
        /// </summary>
        /// <param name="measurements">Collection of measurements.</param>
        /// <param name="uniquenessComparer">Comparer for uniqueness for lines.</param>
        /// <returns>Joined measurements by measurement lines</returns>
        public static IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, IEqualityComparer<Line> uniquenessComparer)
        {
            // Measurements whose lines the comparer deems equal fall into one group. The result is
            // lazy, so the grouping and the new measurements are built only when it is enumerated,
            // and again on each enumeration.
            foreach (var measurementGroup in measurements.GroupBy(m => m.MeasureLine, uniquenessComparer))
            {
                // The combined measurement takes its line direction from the group key and its own
                // Direction from the group's first member.
                var measurement = new Measurement(measurementGroup.Key.Direction, measurementGroup.First().Direction);

                measurement.Add(measurementGroup.First());

                foreach (Measurement item in measurementGroup.Skip(1))
                {
                    measurement.Add(item);
                }

                yield return measurement;
            }
        }

        /// <summary>
        ///     This method groups all measuremets to one measurement.
        /// </summary>
        /// <param name="measurements">All measurements</param>
        /// <returns>All measurement.</returns>
        public static Measurement JoinAllMeasurements(IEnumerable<Measurement> measurements)
        {
            // The first measurement is the accumulator and is changed in place, so the caller's
            // first item ends up holding all the others.
            var jointmeasure = measurements.First();

            foreach (var item in measurements.Skip(1))
            {
                jointmeasure.Add(item);
            }

            return jointmeasure;
        }

        /// <summary>
        ///  Filters measurements that has equal reference on the same Measurement lines.
        /// </summary>
        public static IEnumerable<Measurement> FilterUniqueMeasurements(IEnumerable<Measurement> measurements)
        {
            // Keyed by the measurement equality comparer, so equal measurements collapse onto the
            // first one seen.
            Dictionary<Measurement, Measurement> result = new Dictionary<Measurement, Measurement>(_measurmentEqualityComparer);

            foreach (var measurement in measurements)
            {
                // Each measurement is checked against every other one in the full input, so the
                // work is quadratic in the count; measurements bound to the current one are
                // ignored.
                var othersNotBound = measurements.Where(m => !ReferenceEquals(measurement, m) && !measurement.IsBound(m));
                // A measurement that is a subset of any of those others is dropped.
                bool isLessMeasurement = othersNotBound.Any(m => measurement.IsSubSetOf(m));

                if (!isLessMeasurement)
                {
                    if (result.ContainsKey(measurement))
                    {
                        // An equal measurement already kept has its state set to Unique, and the
                        // later duplicate is not stored.
                        result[measurement].MeasurementState = MeasurementState.Unique;
                    }
                    else
                    {
                        result.Add(measurement, measurement);
                    }
                }
            }

            return result.Keys;
        }

        /// <summary>
        ///  Joins all measurements that are sent with wholeSystem measurement. Also collects last references.
        /// </summary>
        public static void JoinMeasurementsToWholeSystem(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            // The first measurement's order direction is used for all of them, so they are
            // expected to share it.
            var orderDirecton = measurements.First().OrderDirection;
            if (wholeSystem.ParallelDimensionLineToDirection(orderDirecton) == null)
            {
                // The whole system has no dimension line parallel to that direction, so nothing is
                // added.
                return;
            }
            var wholeSystemLine = wholeSystem.ParallelDimensionLineToDirection(orderDirecton);
            // The left and right ends are the whole system's farthest sides against and along the
            // order direction; each side's faces measure supplies the references.
            var leftMeasure = wholeSystem.GetFarestSide((-orderDirecton)).FacesMeasure;
            var rightMeasure = wholeSystem.GetFarestSide(orderDirecton).FacesMeasure;

            foreach (var m in measurements)
            {
                // References are picked inside the loop because each one is taken for that
                // measurement's own Direction.
                var leftRef = leftMeasure.GetReference(leftMeasure.GetFarestSide(-orderDirecton), m.Direction);
                var rightRef = rightMeasure.GetReference(rightMeasure.GetFarestSide(orderDirecton), m.Direction);

                var p1 = wholeSystemLine.GetEndPoint(0);// for unbound lines order of start and end points is same.
                m.Add(p1, leftRef);

                var p2 = wholeSystemLine.GetEndPoint(1);
                m.Add(p2, rightRef);
            }
        }
    }
}
