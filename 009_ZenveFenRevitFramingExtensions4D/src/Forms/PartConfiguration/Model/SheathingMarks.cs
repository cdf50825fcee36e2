namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How the sheets of a layer are marked.
    /// </summary>
    public class SheathingMarks
    {
    }
}
