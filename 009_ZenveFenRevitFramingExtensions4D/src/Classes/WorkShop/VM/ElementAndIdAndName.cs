namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element (or none) with its id and the name that a list shows.
    /// </summary>
    public class ElementAndIdAndName
    {
    }
}
