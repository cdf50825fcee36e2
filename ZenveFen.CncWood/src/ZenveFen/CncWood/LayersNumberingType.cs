/*
 * Layer numbering mode, following the host or sequential, with ByHost as the zero default.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum LayersNumberingType
    {
        [Localized("globalCaptionByHost", "by Host")]
        ByHost,

        [Localized("globalCaptionSequential", "Sequential")]
        Sequential
    }
}
