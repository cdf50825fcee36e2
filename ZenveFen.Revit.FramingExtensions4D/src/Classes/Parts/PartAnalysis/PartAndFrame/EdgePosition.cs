namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// Where an edge of a part stands on the part.
    /// </summary>
    public enum EdgePosition
    {
        Top,
        Bottom,
        Left,
        Right,
        TopCross,
    }
}
