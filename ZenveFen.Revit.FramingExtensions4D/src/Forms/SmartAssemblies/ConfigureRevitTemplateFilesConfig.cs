using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// The Revit template files that standards and families are taken from; the selected one is
    /// the template in use. Saved as XML in the tool folder.
    /// </summary>
    public class ConfigureRevitTemplateFilesConfig
    {
        [XmlIgnore]
        public static string ConfigFileName = "RevitTemplateFilesConfiguration.xml";

        public List<ConfigureRevitTemplateFilesConfigItem> TemplateFiles { get; set; } = new List<ConfigureRevitTemplateFilesConfigItem>();

        /// <summary>
        /// Set by the window's owner: saves the settings and starts the import.
        /// </summary>
        [XmlIgnore]
        public ICommand Import { get; set; }

        /// <summary>
        /// Every failure is swallowed, so a failed save is silent.
        /// </summary>
        public void Persist()
        {
            try
            {
                var path = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch { }
        }

        /// <summary>
        /// The saved settings; when none can be read, settings with one empty, selected file.
        /// </summary>
        public static ConfigureRevitTemplateFilesConfig GetSettings()
        {
            try
            {
                if (AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigureRevitTemplateFilesConfig), ConfigFileName) is ConfigureRevitTemplateFilesConfig settings)
                {
                    return settings;
                }
            }
            catch { }
            var config = new ConfigureRevitTemplateFilesConfig();
            config.TemplateFiles.Add(new ConfigureRevitTemplateFilesConfigItem { IsSelected = true });
            return config;
        }

        /// <summary>
        /// The full path of the selected template file (the first when none is selected); null
        /// when there is none or the file does not exist.
        /// </summary>
        public static string GetTemplateFileIfExists()
        {
            var files = GetSettings().TemplateFiles;
            var item = files.FirstOrDefault(f => f.IsSelected) ?? files.FirstOrDefault();
            return item != null && !string.IsNullOrWhiteSpace(item.FullPath) && File.Exists(item.FullPath) ? item.FullPath : null;
        }
    }
}
