namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Whether a schedule counts the members of each assembly instance or of all assemblies of the type.
    /// </summary>
    public enum ScheduleCountType
    {
        ByAssemblyInstance,
        ByAssemblyType,
    }
}
