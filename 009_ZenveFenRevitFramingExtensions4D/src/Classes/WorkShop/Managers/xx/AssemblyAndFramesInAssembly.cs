namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// An assembly (none for a view made without one) and the frames of the hosts in it.
    /// </summary>
    public class AssemblyAndFramesInAssembly
    {
    }
}
