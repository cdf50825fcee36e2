namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// From which end of a frame horizontal sheathing is laid.
    /// </summary>
    public enum HorizontalSheathingDirection
    {
        FromStart,
        FromEnd,
        Both,
    }
}
