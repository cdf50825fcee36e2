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
        InternalSheatingEdges_Nr6 = 5,

        // The names the CNC exporter reads the same kinds of edge by.
        InnerLoops = OpeningEdges_Nr1,
        BottomSide = SheetingEnds_Nr2,
        UpperLowerSides = SheetingEnds_Nr2,
        FrontSide = SheetingSides_Nr3,
        LeftRightSides = SheetingSides_Nr3,
        InnerCounterLoops = SheetingHoles_Nr4,
        RoundLoops = SheetingHoles_Nr4,
        InnerCounterSideLoops = SheetingHoles_Nr5,
        InnerSideCurves = SheetingHoles_Nr5,
        TableSawCut = InternalSheatingEdges_Nr6,
        Internal = InternalSheatingEdges_Nr6,
        ProfilePointTrim = 6,

        // The names the CDT 4 writer reads them by (the inner loops, the round loops, the inner
        // contour curves of the profile, the bottom and top sides, the left and right sides).
        ExternalContour = OpeningEdges_Nr1,
        InnerContour = SheetingHoles_Nr4,
        ProfileByV = SheetingHoles_Nr5,
        Openings = SheetingEnds_Nr2,
        AdditionalTrim = SheetingSides_Nr3
    }
}
