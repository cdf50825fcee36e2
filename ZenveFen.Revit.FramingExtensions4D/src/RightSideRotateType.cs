/*
 * How the right side is turned: not at all, rotated, or flipped; None and DoNotRotate are separate
 * values, 0 and 3, each with its own key.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D
{
    public enum RightSideRotateType
    {
        [LocalizationKey("globalCaptionNone", "None", "")]
        None = 0,
        [LocalizationKey("globalCaptionRotate", "Rotate", "")]
        Rotate = 1,
        [LocalizationKey("globalCaptionFlip", "Flip", "")]
        Flip = 2,
        [LocalizationKey("globalCaptionDoNotRotate", "Do Not Rotate", "")]
        DoNotRotate = 3
    }
}
