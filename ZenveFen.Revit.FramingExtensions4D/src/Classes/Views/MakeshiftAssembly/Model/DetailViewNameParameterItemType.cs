namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    /// <summary>
    /// The values that the name of a detail view is made of.
    /// </summary>
    public enum DetailViewNameParameterItemType
    {
        ViewName,
        HostMark,
        AssemblyName,
        AssemblyMark,
    }
}
