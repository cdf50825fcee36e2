namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The views, schedules and sheet that an assembly gets, each with its settings, and the templates the assembly views use.
    /// </summary>
    public class AssemblyViewConfig
    {
    }
}
