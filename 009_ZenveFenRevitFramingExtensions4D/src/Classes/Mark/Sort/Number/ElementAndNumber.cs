namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// An element and the number it gets.
    /// </summary>
    public class ElementAndNumber
    {
    }
}
