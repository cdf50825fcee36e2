/*
 * Holds one Line and one Plane together; both start null until assigned.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingInfoPair
    {
        public Line L { get; set; }
        public Plane P { get; set; }
    }
}
