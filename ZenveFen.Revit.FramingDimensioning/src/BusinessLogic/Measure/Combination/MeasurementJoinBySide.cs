/*
 * Splits measurements by which side of the whole system's center their measure lines lie on. It
 * then runs the inner join rule on each side separately and concatenates the results. The default
 * inner rule merges each side into one measurement.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinBySide : IMeasurementJoinStrategy
    {
        private IMeasurementJoinStrategy _joinRule;

        public MeasurementJoinBySide():this(new JoinAllMeasurementsRule())
        {
        }

        public MeasurementJoinBySide(IMeasurementJoinStrategy joinRule)
        {
            _joinRule = joinRule;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var levelPlane = PlaneUtils.NewPlane(wholeSystem.ViewDirection, wholeSystem.Center);
            // The comparison axis is perpendicular to both the first measurement's line and the
            // view direction, and it is used for every measurement. An empty input makes First
            // throw here.
            var measuredirection = measurements.First().MeasureLine.Direction.CrossProduct(wholeSystem.ViewDirection);
            var comparer = new PointOrderComparer(measuredirection);
            var center = levelPlane.Project(wholeSystem.Center);
            var result = new List<Measurement>();
            var groupedMeasurements = measurements.GroupBy(m => GetMeasurmentSide(m, levelPlane, center, measuredirection, comparer));
            foreach (var group in groupedMeasurements)
            {
                result.AddRange(_joinRule.JoinMeasurements(group, wholeSystem));
            }
            return result;
        }

        private int GetMeasurmentSide(Measurement measurement, Plane levelPlane, XYZ center, XYZ directionToCompare, IComparer<XYZ> comparer)
        {
            // The vector runs from the projected center to the point on the projected line given
            // for that center, so it points toward the line's side. The comparer's result for the
            // axis against this direction becomes the group key.
            var fromCenter = levelPlane.Project(measurement.MeasureLine).GetPointProjected(center) - center;
            var directionFromCenter = fromCenter.Normalize();
            return comparer.Compare(directionToCompare, directionFromCenter);
        }
    }
}
