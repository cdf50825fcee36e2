namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Splits a plate into pieces no longer than the stock length.
    /// </summary>
    public interface IAutoPlateSplitter
    {
    }
}
