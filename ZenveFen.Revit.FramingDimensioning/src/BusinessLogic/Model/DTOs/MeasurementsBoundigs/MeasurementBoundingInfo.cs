/*
 * Groups a measurement's bounding lines and bounding planes; both start null until assigned.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingInfo
    {
        public MeasurementBoundingLines Lines { get; set; }
        public MeasurementBoundingPlanes Planes { get; set; }
    }
}
