namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The part or sheathing configurations of a kind, read from their files.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T>
    {
    }
}
