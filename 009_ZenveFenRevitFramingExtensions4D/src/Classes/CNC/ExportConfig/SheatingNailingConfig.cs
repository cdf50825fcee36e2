namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How sheathing is nailed for CNC export: the lines and their offsets, spacing and tools.
    /// </summary>
    public class SheatingNailingConfig
    {
    }
}
