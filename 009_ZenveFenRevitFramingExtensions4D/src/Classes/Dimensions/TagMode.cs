namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// How tags are placed: by the category of the element tagged.
    /// </summary>
    public enum TagMode
    {
        TM_ADDBY_CATEGORY,
    }
}
