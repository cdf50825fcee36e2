namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The extra offsets of sheathing at openings.
    /// </summary>
    public class SheathingOpeningOffset
    {
    }
}
