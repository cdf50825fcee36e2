namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// A configuration in a list, stored with whether it is selected.
    /// </summary>
    public class PersistableConfigurationSelectItemModel
    {
    }
}
