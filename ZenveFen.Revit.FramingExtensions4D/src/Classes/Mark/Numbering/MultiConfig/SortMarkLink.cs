using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Where the sort-mark configurations are read from: the sort-mark tool's folder (the
    /// component library, which holds the default configurations), or a folder of the user's.
    /// </summary>
    public class SortMarkLink
    {
        public SortMarkConfigurationsLocation ConfigurationLocationType { get; set; } = SortMarkConfigurationsLocation.SortMarkToolFolder;

        /// <summary>The user's folder, as the first item.</summary>
        [XmlIgnore]
        public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new List<MultiSelectItemWithBrowseCommandModel>
        {
            new MultiSelectItemWithBrowseCommandModel(),
        };

        /// <summary>The folders as the file keeps them: read back in place of the default, not added to it.</summary>
        [XmlArray(nameof(Items))]
        public MultiSelectItemWithBrowseCommandModel[] ItemsInFile { get => Items?.ToArray(); set => Items = value?.ToList(); }

        public string GetUserSortMarkPath()
        {
            return Items?.FirstOrDefault()?.Item ?? string.Empty;
        }

        /// <summary>The folder the configurations are read from, as the location type chooses.</summary>
        public string GetPath()
        {
            return ConfigurationLocationType == SortMarkConfigurationsLocation.UserSortMarkFolder
                ? GetUserSortMarkPath()
                : ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
        }
    }
}
