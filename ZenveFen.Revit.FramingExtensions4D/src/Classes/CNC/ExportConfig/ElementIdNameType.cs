/*
 * Options for the element identifier name in CNC export, starting from None at 0.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum ElementIdNameType
    {
        None = 0,
        CNCMark,
        MaterialName,
        FMSortMark,
        Mark
    }
}
