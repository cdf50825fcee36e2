namespace ZenveFen.GeometryAnalyzer.DataClasses
{
    /// <summary>
    /// The kind of opening in a host: a door, a window, a generic opening, or a curtain system or
    /// one of its panels.
    /// </summary>
    public enum OpeningCategory
    {
        Door,
        Window,
        Generic,
        Curtain,
        CurtainPanel
    }
}
