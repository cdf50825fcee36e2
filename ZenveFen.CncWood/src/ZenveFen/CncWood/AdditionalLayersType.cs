/*
 * Defines two additional layer kinds, each tagged through the Localized attribute with a
 * localization key and caption text.
 */
using OrientationForm = ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum AdditionalLayersType
    {
        [OrientationForm.Localized("globalCaptionSLx", "SLx")]
        SLx,

        [OrientationForm.Localized("globalCaptionPLx", "PLx")]
        PLx,
    }
}
