namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// What happens to a plate at a stud: it is split there, or shortened to it.
    /// </summary>
    public enum SplitMode
    {
        Split,
        Shorten,
    }
}
