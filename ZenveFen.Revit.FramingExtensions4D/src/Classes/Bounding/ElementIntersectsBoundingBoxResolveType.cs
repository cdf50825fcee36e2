/*
 * Ways to resolve an element that intersects a bounding box, each tagged with a localization key
 * and a default text.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum ElementIntersectsBoundingBoxResolveType
    {
        [Localized("buttonDelete", "Delete")]
        Delete = 0,
        [Localized("globalCaptionMove", "Move")]
        Move = 1,
        /// <summary>
        /// None and NoneForReal are separate values, 2 and 3; NoneForReal is the one whose default
        /// text reads Leave in Place.
        /// </summary>
        [Localized("globalCaptionMove", "Move")]
        None = 2,
        [Localized("globalCaptionNonexxxxxxx", "Leave in Place")]
        NoneForReal = 3, 
        /// <summary>Any hit is reported as unresolvable and nothing is moved.</summary>
        IgnoreAll = 4,
    }
}
