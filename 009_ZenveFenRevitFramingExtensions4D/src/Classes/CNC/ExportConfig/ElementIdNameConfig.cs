namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How elements are named by their id for CNC export.
    /// </summary>
    public class ElementIdNameConfig
    {
    }
}
