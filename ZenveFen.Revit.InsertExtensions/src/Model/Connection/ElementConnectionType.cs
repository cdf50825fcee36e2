namespace ZenveFen.Revit.InsertExtensions.Model.Connection
{
    /// <summary>
    /// How a detail's connected element was found: by the connection search (Standard) or by the host's
    /// joins and intersections (ByHost).
    /// </summary>
    public enum ElementConnectionType
    {
        Standard,
        ByHost
    }
}
