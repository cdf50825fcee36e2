namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Which split curves of a part come first: the vertical or the horizontal ones.
    /// </summary>
    public enum SplitPartPriorityMode
    {
        Invalid,
        PrioritizeVertical,
        PrioritizeHorizontal,
    }
}
