namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Where a part is split: the length of the pieces and their offset.
    /// </summary>
    public class SplitSettings
    {
    }
}
