namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// A stored part of a name: the Guid of the parameter it reads, and the text put before and
    /// after the parameter's value.
    /// </summary>
    public class NamingPart
    {
        public string Guid { get; set; }

        public string Prefix { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;
    }
}
