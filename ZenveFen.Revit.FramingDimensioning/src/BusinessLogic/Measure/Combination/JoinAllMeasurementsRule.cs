/*
 * Folds all measurements into the first one by calling its Add with each of the rest, and yields
 * that single result. The body runs only when the result is enumerated, and an empty input makes
 * First throw at that point.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class JoinAllMeasurementsRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var measureLine = measurements.First();
            foreach (var measurement in measurements.Skip(1))
            {
                measureLine.Add(measurement);
            }
            yield return measureLine;
        }
    }
}
