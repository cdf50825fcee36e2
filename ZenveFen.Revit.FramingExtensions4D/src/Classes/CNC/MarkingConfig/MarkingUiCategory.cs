namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Values are implicit, so order matters.
    /// </summary>
    public enum MarkingUiCategory
    {
        HostFrame,
        StructuralFraming,
        StructuralFramingDetails,
        Parts,

        // The name Core's export of frames orders its hosts by: the frames' list, which the
        // configuration window keeps the frame ordering from.
        General = HostFrame
    }
}
