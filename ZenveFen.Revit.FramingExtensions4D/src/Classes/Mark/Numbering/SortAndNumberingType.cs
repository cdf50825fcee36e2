/*
 * Sort and numbering operations, each with a Localized resource key and caption. Values are
 * implicit, 0 to 5 in declaration order, so inserting a member shifts every later number.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public enum SortAndNumberingType
    {
        /// <summary>
        /// Value 0, so an unset field of this type reads as writing positions for CNC marks.
        /// </summary>
        [Localized("labelWritePossitionForCncMark", "Write Position for CNC Mark")]
        WritePossitionForCncMark,

        [Localized("labelSortStrConnectionsByMark", "Sort Structural Connections by Mark")]
        SortStrConnectionsByMark,

        [Localized("labelSortStrFramingById", "Sort Structural Framing by Id")]
        SortStrFramingById,

        [Localized("labelSortStrFramingByWallMark", "Sort Structural Framing by Mark")]
        SortStrFramingByWallMark,

        [Localized("labelSortStrFramingByAssemblyName", "Sort Structural Framing by Assembly Name")]
        SortStrFramingByAssemblyName,

        [Localized("labelSortStructuralFramingFromStartToEnd", "Sort Structural Framing from Start to End")]
        SortStructuralFramingFromStartToEnd
    }
}
