using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sort-mark configurations that number one kind of element, each used when selected;
    /// none chosen at first.
    /// </summary>
    public class SortElementsBySortMarkConfiguration
    {
        [XmlIgnore]
        public List<PersistableConfigurationSelectItemModel> Items { get; set; } = new List<PersistableConfigurationSelectItemModel>
        {
            new PersistableConfigurationSelectItemModel { IsReadOnly = true },
        };

        /// <summary>The items as a file holds them: read back, they take the place of the unchosen one.</summary>
        [XmlArray(nameof(Items))]
        public PersistableConfigurationSelectItemModel[] ItemsInFile { get => Items?.ToArray(); set => Items = value?.ToList(); }
    }
}
