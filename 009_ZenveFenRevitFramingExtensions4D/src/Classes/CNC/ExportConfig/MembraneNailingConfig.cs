namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How a membrane is nailed for CNC export.
    /// </summary>
    public class MembraneNailingConfig
    {
    }
}
