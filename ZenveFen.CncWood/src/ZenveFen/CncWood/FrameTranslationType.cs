/*
 * How a frame is translated, with NoTranslation as the zero default.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum FrameTranslationType
    {
        [Localized("globalCaptionNoTranslation", "No translation")]
        NoTranslation,

        [Localized("globalCaptionDownAndToLeft", "Down and to Left")]
        DownAndToLeft,

        /// <summary>
        /// Carries no Localized attribute, unlike the two members above it.
        /// </summary>
        AlwaysFromBottomLeft,
    }
}
