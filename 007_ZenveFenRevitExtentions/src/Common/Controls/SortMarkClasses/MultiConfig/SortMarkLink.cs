namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// A link between a sort mark and a numbering.
    /// </summary>
    public class SortMarkLink
    {
    }
}
