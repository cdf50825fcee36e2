using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.Extentions.Common.ConfigurationFiles
{
    /// <summary>
    /// The default configuration of a folder with the group last chosen to list configurations
    /// by, both kept in the folder's "_Default_Configuration.xml".
    /// </summary>
    public class DefaultConfigurationNameAndCategoryProvider : DefaultConfigurationNameProvider
    {
        public string GroupName { get; set; } = "";

        /// <summary>
        /// The record of the folder; an empty name and group when the folder has none.
        /// </summary>
        public new static DefaultConfigurationNameAndCategoryProvider GetDefaultConfigInfo(string path)
        {
            var result = GetDefaultConfigInfo<DefaultConfigurationNameAndCategoryProvider>(path);
            result.GroupName = result.GroupName ?? "";
            return result;
        }
    }
}
