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
            var keptMeasures = new List<Measurement>();
            var distinctMeasures = measurements.Distinct(_measurmentEqualityComparer).ToList();
            foreach (var measurement in distinctMeasures)
            {
                // The distinct items are enumerated again for every item. The cost is quadratic.
                var worseThanAnother = distinctMeasures
                    .Where(m => measurement != m && !measurement.IsBound(m))
                    .Any(m => measurement.IsSubSetOf(m));
                // Kept items are the ones not dominated by another. Equal duplicates are collapsed
                // to one first, since neither is a strict subset of the other.
                if (!worseThanAnother)
                {
                    keptMeasures.Add(measurement);
                }
            }
            return keptMeasures;
        }
    }
}
