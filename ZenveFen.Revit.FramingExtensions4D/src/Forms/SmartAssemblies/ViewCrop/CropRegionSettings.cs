namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// The crop region of an assembly view; a section of the smart assemblies settings, kept in
    /// their file.
    /// </summary>
    public class CropRegionSettings
    {
    }
}
