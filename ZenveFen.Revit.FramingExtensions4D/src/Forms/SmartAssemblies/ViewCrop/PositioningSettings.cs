namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// How the dimensions of hosted details are positioned in an assembly view; a section of the
    /// smart assemblies settings, kept in their file.
    /// </summary>
    public class PositioningSettings
    {
    }
}
