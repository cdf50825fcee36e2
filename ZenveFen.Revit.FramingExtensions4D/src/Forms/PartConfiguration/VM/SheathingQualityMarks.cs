namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The quality marks section of a part configuration, kept with it in its file.
    /// </summary>
    public class SheathingQualityMarks
    {
    }
}
