namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    /// <summary>
    /// A template sheet and the views placed on it, with where each stands.
    /// </summary>
    public class SheetTemplateData
    {
    }
}
