/*
 * Siding edges that can be trimmed in CNC export: opening edges, vertical panel ends and
 * horizontal panel ends.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SidingTrimmingType
    {
        OpeningTopEdge_Nr1 = 0,
        OpeningSideEdges_Nr2 = 1,
        OpeningBottomEdge_Nr3 = 2,
        VerticalPanelTopEnd_Nr4 = 3,
        VerticalPanelBottomEnd_Nr5 = 4,
        HorizontalPanelEnds = 5
    }
}
