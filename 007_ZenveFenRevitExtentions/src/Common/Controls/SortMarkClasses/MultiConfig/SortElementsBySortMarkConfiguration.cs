using System.Collections.Generic;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sort-mark configurations that number one kind of element, each used when selected;
    /// none chosen at first.
    /// </summary>
    public class SortElementsBySortMarkConfiguration
    {
        public List<PersistableConfigurationSelectItemModel> Items { get; set; } = new List<PersistableConfigurationSelectItemModel>
        {
            new PersistableConfigurationSelectItemModel { IsReadOnly = true },
        };
    }
}
