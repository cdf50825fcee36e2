namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The assembly configurations of a document and the one each frame host uses.
    /// </summary>
    public class FrameAssemblyConfigurationSystem
    {
    }
}
