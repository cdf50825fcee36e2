using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands;

namespace ZenveFen.CncWood
{
    /// <summary>
    /// Each value has a localization key and a fallback caption, used where the value is shown.
    /// </summary>
    public enum AdditionalLayersType
    {
        [OrientationForm.Localized("globalCaptionSLx", "SLx")]
        SLx,

        [OrientationForm.Localized("globalCaptionPLx", "PLx")]
        PLx,
    }
}
