using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Drops each measurement that is a subset of another, unless the two are bound.
    /// </summary>
    public class UniqueFilterRule : IMeasurementJoinStrategy
    {
        private IEqualityComparer<Measurement> _measurmentEqualityComparer;

        public UniqueFilterRule() : this(new MeasurementsEqualityComparer())
        {
        }

        public UniqueFilterRule(IEqualityComparer<Measurement> measurmentEqualityComparer)
        {
            if (measurmentEqualityComparer == null)
            {
                throw new ArgumentNullException(nameof(measurmentEqualityComparer));
            }
            _measurmentEqualityComparer = measurmentEqualityComparer;
        }
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var nonUniqueMeasures = new List<Measurement>();
            foreach (var measurement in measurements)
            {
                // The input is enumerated again for every item, so it must be re-enumerable and
                // stable. The cost is quadratic.
                var worseThanAnother = measurements
                    .Where(m => measurement != m && !measurement.IsBound(m))
                    .Any(m => measurement.IsSubSetOf(m));
                // Kept items are the ones not dominated by another. Two mutual subsets, such as
                // duplicates, drop each other.
                if (!worseThanAnother)
                {
                    nonUniqueMeasures.Add(measurement);
                }
            }
            return nonUniqueMeasures;
        }
    }
}
