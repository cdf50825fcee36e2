namespace ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    /// <summary>
    /// How a connected member meets the member it is connected to, seen from that member: its end
    /// to the other's end, its end to the other's middle, its middle to the other's end, or across
    /// each other; NONE for what is not met as a member (a hosted element).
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
