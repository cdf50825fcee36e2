namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// The kind of connection between the detailed element and the elements it meets, that a rule places details on.
    /// </summary>
    public enum ConnectionType
    {
        None,
        TopAndBottomFaces,
        HorizontalConnections,
        VerticalConnections,
        StartEndConnections,
        Horizontal,
        Vertical,
        WallJoins,
        PartJoins,
        FloorPerimeter,
        StrColumnToStrFramingJoins,
        StrFramingJoins,
        HorizontalOwnNestedConnections,
        VerticalOwnNestedConnections,
        HorizontalNoIntersection,
        VerticalNoIntersection,
        VerticalParallelElementBelowAbove,
        Invisible,
        phButt,
        XCHeightToConnectedWidth,
        InboundParallelConnected,
        RotatedConnected,
        CategoryArroundIntersections
    }
}
