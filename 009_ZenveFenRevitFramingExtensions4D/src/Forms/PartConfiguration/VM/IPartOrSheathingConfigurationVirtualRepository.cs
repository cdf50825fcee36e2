namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Gives the part or sheathing configuration of a layer.
    /// </summary>
    public interface IPartOrSheathingConfigurationVirtualRepository
    {
    }
}
