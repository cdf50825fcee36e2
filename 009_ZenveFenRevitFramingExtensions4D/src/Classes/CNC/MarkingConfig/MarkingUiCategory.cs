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
        General
    }
}
