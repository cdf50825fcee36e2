namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The schedule template that the part lists or schedules of assemblies take.
    /// </summary>
    public class ScheduleTemplateConfigItem
    {
    }
}
