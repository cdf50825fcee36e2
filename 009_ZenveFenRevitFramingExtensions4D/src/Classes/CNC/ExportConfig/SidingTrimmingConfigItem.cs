namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How one kind of siding end is trimmed for CNC export.
    /// </summary>
    public class SidingTrimmingConfigItem
    {
    }
}
