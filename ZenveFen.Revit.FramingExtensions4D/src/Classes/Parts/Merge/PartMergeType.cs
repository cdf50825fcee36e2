namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    /// <summary>
    /// How split parts of a layer are merged back: none, or horizontally, vertically, or both in an order.
    /// </summary>
    public enum PartMergeType
    {
        None,
        VerticallyOnly,
        HorizontallyOnly,
        VerticalFirstHorizontalSecond,
        HorizontalFirstVerticalSecond,
        Invalid,
    }
}
