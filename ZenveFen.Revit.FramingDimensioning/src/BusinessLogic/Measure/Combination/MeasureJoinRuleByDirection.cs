/*
 * Joins two measurements into one of them, chosen by geometry. If the direction from
 * measurement1's first measure to measurement2's line equals measurement1's direction under the
 * point comparer, measurement1 is added into measurement2; otherwise measurement2 is added into
 * measurement1. The receiving measurement is returned.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasureJoinRuleByDirection : IMeasureJoinRule
    {
        private IEqualityComparer<XYZ> _pointEquailityComparer;

        public MeasureJoinRuleByDirection()
        {
            _pointEquailityComparer = new PointEqualityComparer();
        }

        public Measurement Join(Measurement measurement1, Measurement measurement2)
        {
            if (_pointEquailityComparer.Equals(measurement1.FirstMeasure.DirectionToLine(measurement2.MeasureLine), measurement1.Direction))
            {
                measurement2.Add(measurement1);
                return measurement2;
            }
            measurement1.Add(measurement2);
            return measurement1;
        }
    }
}
