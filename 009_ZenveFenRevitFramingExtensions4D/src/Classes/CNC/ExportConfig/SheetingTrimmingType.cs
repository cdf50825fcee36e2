namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The export number in each name is the value plus one.
    /// </summary>
    public enum SheetingTrimmingType
    {
        OpeningEdges_Nr1 = 0,
        SheetingEnds_Nr2 = 1,
        SheetingSides_Nr3 = 2,
        SheetingHoles_Nr4 = 3,
        SheetingHoles_Nr5 = 4,
        InternalSheatingEdges_Nr6 = 5
    }
}
