namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Which ends of an element are lengthened.
    /// </summary>
    public enum LengthenEndType
    {
        Start,
        End,
        Both,
    }
}
