/*
 * Tells what a hole offset is measured from: right, center, left, both sides, a face or flange, or
 * a frame side.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum OffsetFromType
    {
        [Localized("globalCaptionHoleOffsetRight", "Right")]
        FromRight,

        [Localized("globalCaptionHoleOffsetCenter", "Center")]
        FromCenter,

        [Localized("globalCaptionHoleOffsetLeft", "Left")]
        FromLeft,

        [Localized("globalCaptionHoleOffsetLeftAndRight", "Left and Right")]
        FromLeftAndRight,

        /// <summary>
        /// From here on, the members carry no localized caption.
        /// </summary>
        FromClosedFace,

        FromOpenFace,

        FromExternalFlange,

        FromInternalFlange,

        FromFrameLeft,

        FromFrameRight,
    }
}
