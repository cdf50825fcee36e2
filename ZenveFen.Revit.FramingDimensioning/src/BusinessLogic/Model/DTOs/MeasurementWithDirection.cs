/*
 * Pairs a Measurement with an XYZ direction vector; both are set once by the constructor and
 * cannot be changed afterwards.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementWithDirection
    {
        public MeasurementWithDirection(Measurement measurement, XYZ direction)
        {
            Measurement = measurement;
            Direction = direction;
        }

        public Measurement Measurement { get; private set; }
        public XYZ Direction { get; private set; }
    }
}
