/*
 * Value provider over doubles that stores a display unit at construction; Provide returns the
 * given value as it is.
 */
using ZenveFen.Common.ValueProviders.Interfaces;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.Common.Converters
{
    public class UnitConverter : IValueProvider<double, double>
    {
        private DisplayUnitType _unitFrom;

        public UnitConverter(DisplayUnitType unitFrom)
        {
            _unitFrom = unitFrom;
        }

        public double Provide(double value)
        {
            return value;
        }
    }
}
