/*
 * Holds a horizontal and a vertical Measurement side by side; both are set once by the constructor
 * and are read-only afterwards.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementPair
    {
        public MeasurementPair(Measurement horizontal, Measurement vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public Measurement Horizontal { get; private set; }
        public Measurement Vertical { get; private set; }
    }
}
