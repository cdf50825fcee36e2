/*
 * Sill types for an opening, each tagged with a Description attribute holding its text.
 */
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum OpeningSillType
    {
        [Description("1H0V")]
        S1Y0X,
        [Description("2H0V")]
        S2Y0X,
        [Description("3H0V")]
        S3Y0X,
        [Description("0H0V")]
        S0Y0X = 7,
        [Description("0H1VI")]
        S0Y1XL0Y3Z,
        [Description("0H1VE")]
        S0Y1XR0Y3Z,
        [Description("-- Custom Sill Type --")]
        CustomSillType
    }
}
