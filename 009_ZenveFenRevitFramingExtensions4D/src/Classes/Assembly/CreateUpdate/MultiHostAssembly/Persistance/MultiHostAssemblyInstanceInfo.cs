namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance
{
    /// <summary>
    /// An assembly with the frame hosts whose frames it holds, and what is stored on it.
    /// </summary>
    public class MultiHostAssemblyInstanceInfo
    {
    }
}
