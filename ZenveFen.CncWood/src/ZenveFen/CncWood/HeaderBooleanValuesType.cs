/*
 * How boolean header values are written, as numbers or as strings, with Numeric as the default.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum HeaderBooleanValuesType
    {
        [Localized("globalCaptionNumeric", "Numeric")]
        Numeric,

        [Localized("globalCaptionString", "String")]
        String
    }
}
