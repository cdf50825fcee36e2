/*
 * Extends every measurement with references to the two outermost faces of the whole system along
 * the first measurement's order direction. Each dimension string then spans from one extreme side
 * to the other. When the system has no dimension line parallel to that direction, the input is
 * returned unchanged.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinToWholeSystemRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var normal = measurements.First().OrderDirection;
            if (wholeSystem.ParallelDimensionLineToDirection(normal) == null)
            {
                return measurements;
            }
            var parallel = wholeSystem.ParallelDimensionLineToDirection(normal);
            FaceMeasureBase negative = wholeSystem.GetFarestSide(-normal).FacesMeasure;
            var positive = wholeSystem.GetFarestSide(normal).FacesMeasure;
            foreach (var measurement in measurements)
            {
                var negativeReference = negative.GetReference(negative.GetFarestSide(-normal), measurement.Direction);
                var positiveReference = positive.GetReference(positive.GetFarestSide(normal), measurement.Direction);

                // Endpoint 0 of the parallel line is paired with the negative-side reference and
                // endpoint 1 with the positive-side one. The face reference is picked per
                // measurement by its direction.
                measurement.Add(parallel.GetEndPoint(0), negativeReference);
                measurement.Add(parallel.GetEndPoint(1), positiveReference);
            }
            return measurements;
        }
    }
}
