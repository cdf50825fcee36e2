namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Whether sheathing is split vertically near an opening, and on which element.
    /// </summary>
    public enum SplitVerticalyNearOpeningType
    {
        None,
        OnOpeningEdge,
        OnNearestStud,
        OnNearestKing,
    }
}
