/*
 * Groups measurements whose measure lines the injected comparer treats as equal. It yields one new
 * measurement per group, oriented by the key line's direction and the first member's direction,
 * with every member added. Results are produced lazily, one group at a time.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class StandardMeasurmentJoinRule : IMeasurementJoinStrategy
    {
        private IEqualityComparer<Line> _uniqunessComparer;

        public StandardMeasurmentJoinRule(IEqualityComparer<Line> uniqunessComparer)
        {
            _uniqunessComparer = uniqunessComparer;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {

            foreach (var measureGroup in measurements.GroupBy(m => m.MeasureLine, _uniqunessComparer))
            {
                // The group key is the measure line of the group's first member.
                var measureLine = new Measurement(measureGroup.Key.Direction, measureGroup.First().Direction);
                measureLine.Add(measureGroup.First());
                foreach (var measurement in measureGroup.Skip(1))
                {
                    measureLine.Add(measurement);
                }

                yield return measureLine;
            }
        }
    }
}
