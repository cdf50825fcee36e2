namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How sheathing is trimmed for CNC export.
    /// </summary>
    public class SheetingTrimmingConfig
    {
    }
}
