namespace ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    /// <summary>
    /// How a connected member meets the member it is connected to, seen from that member: its end
    /// to the other's end, its end to the other's middle, its middle to the other's end, or across
    /// each other (a hosted element stands on its middle as the other's end does); NONE where the
    /// kind is not worked out (a log's connections).
    /// </summary>
    public enum CncConnectionType
    {
        NONE,
        END_TO_END,
        ENDPOINT_TO_MIDDLE,
        MIDDLE_TO_ENDPOINT,
        MIDDLE_TO_MIDDLE
    }
}
