namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// A part of a name that a naming rule makes.
    /// </summary>
    public class NamingPart
    {
    }
}
