namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// A sort mark configuration in a list where several can be selected.
    /// </summary>
    public class MultiSelectSortNumberItemModel
    {
    }
}
