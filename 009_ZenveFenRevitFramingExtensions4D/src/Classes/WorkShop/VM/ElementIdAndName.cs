namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element id with the name that a list shows.
    /// </summary>
    public class ElementIdAndName
    {
    }
}
