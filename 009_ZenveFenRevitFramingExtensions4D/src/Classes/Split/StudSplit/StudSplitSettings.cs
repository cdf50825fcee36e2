namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// How studs are split: where, and with which offset.
    /// </summary>
    public class StudSplitSettings
    {
    }
}
