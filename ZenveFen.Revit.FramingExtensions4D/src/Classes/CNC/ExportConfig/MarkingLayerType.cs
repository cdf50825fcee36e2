namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Each name carries its export number, which is one more than its value.
    /// </summary>
    public enum MarkingLayerType
    {
        VerticalNailers_Nr1 = 0,
        HorizontalNailers_Nr2 = 1,

        // The names the CNC exporter reads them by.
        VerticalNailers = VerticalNailers_Nr1,
        HorizontalNailers = HorizontalNailers_Nr2,
    }
}
