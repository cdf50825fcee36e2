namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// How a section view of an assembly is turned on its sheet.
    /// </summary>
    public enum ViewSectionRotation
    {
        None,
        Clockwise,
        Counterclockwise
    }
}
