/*
 * Cripple patterns: Pratt, Warren, Diagonal, or taken from the opening type. Each has Description
 * text.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    using System.ComponentModel;

    public enum CrippleType
    {
        [Description("Pratt")]
        Pratt,

        [Description("Warren")]
        Warren,

        [Description("Diagonal")]
        Diagonal,

        [Description("From Opening Type")]
        FromOpeningType,
    }
}
