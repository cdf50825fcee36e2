/*
 * Names the spans a trimmer of an opening can cover, from the element it starts at to the one it
 * ends at. The elements are the bottom frame, the sill, the header, the top frame and the top
 * support header, with split sill and split header forms. Each member carries a Localized
 * attribute that gives a resource key and an English text for the member.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    /// <summary>
    /// Where a trimmer of an opening runs, from which element to which.
    /// </summary>
    public enum TrimmerType
    {
        /// <summary>
        /// BottomFrameToTopFrame comes first, so it is the value 0 and the default of an unset
        /// TrimmerType.
        /// </summary>
        [Localized("enumTrimmerTypeBottomFrameToTopFrame", "Bottom Frame To Top Frame")]
        BottomFrameToTopFrame,

        [Localized("enumTrimmerTypeBottomFrameToHeader", "Bottom Frame To Header")]
        BottomFrameToHeader,

        [Localized("enumTrimmerTypeBottomFrameToSill", "Bottom Frame To Sill")]
        BottomFrameToSill,

        [Localized("enumTrimmerTypeSillToHeader", "Sill To Header")]
        SillToHeader,

        [Localized("enumTrimmerTypeSillToTopFrame", "Sill To Top Frame")]
        SillToTopFrame,

        [Localized("enumTrimmerTypeHeaderToTopFrame", "Header To Top Frame")]
        HeaderToTopFrame,

        /// <summary>
        /// The member name and its resource key spell the word Splitted, while the English text
        /// reads Split.
        /// </summary>
        [Localized("enumTrimmerTypeSplittedSillToHeader", "Split Sill To Header")]
        SplittedSillToHeader,

        [Localized("enumTrimmerTypeSillToSplittedHeader", "Sill To Split Header")]
        SillToSplittedHeader,

        [Localized("enumTrimmerTypeSplittedSillToSplittedHeader", "Split Sill To Split Header")]
        SplittedSillToSplittedHeader,

        [Localized("enumTrimmerTypeBottomFrameToTopSupportHeader", "Bottom Frame To Top Support Header")]
        BottomFrameToTopSupportHeader,
    }
}
