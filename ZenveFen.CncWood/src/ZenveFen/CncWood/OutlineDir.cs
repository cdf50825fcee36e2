/*
 * Winding direction of an outline, Clockwise or Counterclockwise, each with a localization key and
 * a caption.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum OutlineDir
    {
        [Localized("globalCaptionClockwise", "Clockwise")]
        Clockwise,

        [Localized("globalCaptionCounterclockwise", "Counterclockwise")]
        Counterclockwise
    }
}
