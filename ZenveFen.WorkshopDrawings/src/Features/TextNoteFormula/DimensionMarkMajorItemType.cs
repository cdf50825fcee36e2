/*
 * Enumerates six kinds of items for a dimension mark: quantity, name, comment and three frame
 * marks.
 */
namespace ZenveFen.WorkshopDrawings.Features.TextNoteFormula
{
    public enum DimensionMarkMajorItemType
    {
        Quantity,
        DimensionName,
        DimensionComment,
        FRAME_BOTTOM_MARK,
        FRAME_MIDDLE_MARK,
        FRAME_PLYWOOD_MARK
    }
}
