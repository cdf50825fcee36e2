/*
 * Lists the references an added element is measured from: a selected stud, the wall start, the
 * wall end, an inserted point, or a selected main frame stud.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum MeasureDirection
    {
        [Localized("globalCaptionFromSelectedStud", "From Selected Stud")]
        FromSelected,

        [Localized("globalCaptionFromWallStart", "From Start of Wall")]
        FromStart,

        [Localized("globalCaptionFromWallEnd", "From End of Wall")]
        FromEnd,

        /// <summary>
        /// FromInsertedPoint is the only member here without a localized caption.
        /// </summary>
        FromInsertedPoint,

        [Localized("globalCaptionFromSelectedExternalStud", "From Selected Main Frame Stud")]
        FromSelectedExternal
    }
}
