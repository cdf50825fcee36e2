namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// The frames of a document as numbering sees them.
    /// </summary>
    public class NumberingSetupFramesCache
    {
    }
}
