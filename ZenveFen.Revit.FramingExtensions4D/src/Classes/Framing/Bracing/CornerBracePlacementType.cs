/*
 * Two corner-brace placement modes, each carrying a Localized attribute with a resource key and an
 * English caption.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public enum CornerBracePlacementType
    {
        [Localized("globalCaptionBraceBothEndsByOffsets", "by Offsets")]
        BothEndsByOffsets,
        [Localized("globalCaptionFixedAngle", "by Fixed Angle")]
        FixedSlope,
    }
}
