namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sort mark configurations applied to elements, in groups.
    /// </summary>
    public class SortElementsBySortMarkConfiguration
    {
    }
}
