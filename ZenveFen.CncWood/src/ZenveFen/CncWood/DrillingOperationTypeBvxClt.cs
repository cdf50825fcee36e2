/*
 * Second drilling operation choice, Contour or Command, each tagged with a localization key and a
 * caption.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum DrillingOperationTypeBvxClt
    {
        [Localized("globalCaptionContour", "Contour")]
        Contour,

        [Localized("globalCaptionCommand", "Command")]
        Command
    }
}
