namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// A sort mark configuration read from its XML file.
    /// </summary>
    public class SMConfig
    {
    }
}
