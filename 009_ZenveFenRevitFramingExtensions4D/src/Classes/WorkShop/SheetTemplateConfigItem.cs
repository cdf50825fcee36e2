namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The title block that assembly sheets take, read from the document.
    /// </summary>
    public class SheetTemplateConfigItem
    {
    }
}
