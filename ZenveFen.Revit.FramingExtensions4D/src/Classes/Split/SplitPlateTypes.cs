namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Which plates a plate split applies to: all of them, or the one of a given number.
    /// </summary>
    public enum SplitPlateTypes
    {
        All,
        OneWithNumber,
    }
}
