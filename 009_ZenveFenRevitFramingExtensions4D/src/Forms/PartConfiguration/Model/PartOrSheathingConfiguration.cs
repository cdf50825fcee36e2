namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The configuration of a part or sheathing layer: its layout, splits, marks and offsets.
    /// </summary>
    public class PartOrSheathingConfiguration
    {
    }
}
