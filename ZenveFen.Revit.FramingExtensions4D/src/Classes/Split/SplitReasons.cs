namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Why a plate is split.
    /// </summary>
    public enum SplitReasons
    {
        GapInLayer,
        TopBottomPlateSplit,
        NoggingSplit,
    }
}
