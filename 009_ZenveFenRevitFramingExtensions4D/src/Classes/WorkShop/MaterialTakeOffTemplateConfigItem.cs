namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The material take-off template that assemblies take.
    /// </summary>
    public class MaterialTakeOffTemplateConfigItem
    {
    }
}
