namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How a sheathing layer is laid out in sheets: their size, direction, splits near openings and merging.
    /// </summary>
    public class SheathingLayout
    {
    }
}
