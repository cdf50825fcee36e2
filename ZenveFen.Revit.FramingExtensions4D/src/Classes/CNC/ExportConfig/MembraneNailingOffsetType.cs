/*
 * Reference edges from which a membrane nailing offset is measured.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum MembraneNailingOffsetType
    {
        FromTopEdge_Nr1 = 0,
        VerticalEdge_Nr2 = 1
    }
}
