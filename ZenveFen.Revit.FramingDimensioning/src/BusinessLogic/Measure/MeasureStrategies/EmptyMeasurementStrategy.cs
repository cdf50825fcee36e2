/*
 * Implements the measurement strategy contract as a no-op: any input, including null or empty,
 * yields a new empty list of measurements.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class EmptyMeasurementStrategy : IMeasurementStrategy
    {
        public IList<Measurement> Measure(IEnumerable<Model.Base.ElementMeasureBase> measurables)
        {
            return new List<Measurement>();
        }
    }
}
