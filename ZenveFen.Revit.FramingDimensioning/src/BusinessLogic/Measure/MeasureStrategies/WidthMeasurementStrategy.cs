/*
 * A size strategy whose provider takes each element's vertical total, so each result keeps that
 * span's side-selected ends.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class WidthMeasurementStrategy : SizeMeasurementStrategy
    {
        public WidthMeasurementStrategy(MeasureSide side)
            : base(side, e => e.GetVerticalTotal())
        {}
    }
}
