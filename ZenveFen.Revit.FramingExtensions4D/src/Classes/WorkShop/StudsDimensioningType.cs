namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Where the studs of a frame are measured: on their left side, on their location line, or parallel to the frame.
    /// </summary>
    public enum StudsDimensioningType
    {
        OnLeftSide,
        OnLocationLine,
        Parallel,
    }
}
