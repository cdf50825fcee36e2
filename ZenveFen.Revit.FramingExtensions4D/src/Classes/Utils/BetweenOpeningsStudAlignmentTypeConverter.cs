/*
 * Lets TypeDescriptor-based UI, such as a property grid, show BetweenOpeningsStudAlignmentType
 * values by their EnumHellper description, while EnumConverter keeps every other conversion.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>Shows an alignment type as its localized description.</summary>
    public class BetweenOpeningsStudAlignmentTypeConverter : EnumConverter
    {
        public BetweenOpeningsStudAlignmentTypeConverter()
            : base(typeof(BetweenOpeningsStudAlignmentType))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only enum-to-string output is redirected. ConvertFrom is not overridden, so text
            // coming back is still read by EnumConverter's own rules rather than by description.
            if (destinationType == typeof(string) && value is Enum enumValue)
            {
                return EnumHellper.GetDescription(enumValue);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
