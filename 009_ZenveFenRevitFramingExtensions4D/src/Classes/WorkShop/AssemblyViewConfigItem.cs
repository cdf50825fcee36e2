namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// One view of an assembly as the configuration sets it: whether it is made, its name, template, scale and layers.
    /// </summary>
    public class AssemblyViewConfigItem
    {
    }
}
