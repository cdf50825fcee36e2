using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;

namespace ZenveFen.Repository.Repositories.Implementations
{
    /// <summary>
    /// The configurations of type T kept as XML files in the folder that the subclass names
    /// (GetPath). The subclass may adjust what was read (OnAllConfigurationsWasReadFromRepository).
    /// </summary>
    public class GenericRepository<T> where T : class
    {
        /// <param name="init">Read the folder at once; a subclass whose GetPath needs its own
        /// fields passes false and calls Init when they are set.</param>
        public GenericRepository(bool init)
        {
            if (init)
            {
                Init();
            }
        }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; protected set; } = new List<DeserializedObjectFromFile<T>>();

        /// <summary>The folder of the configuration files.</summary>
        public virtual string GetPath()
        {
            return string.Empty;
        }

        public void Init()
        {
            ReLoad();
        }

        /// <summary>
        /// Reads the folder again (the default-name record is no configuration) and lets the
        /// subclass adjust what was read.
        /// </summary>
        public void ReLoad()
        {
            var provider = new SerializedTypeProvider(GetPath())
            {
                ExcludeNames = new List<string> { DefaultConfigurationNameProvider.FileName }
            };
            var read = provider.GetObjectsAndFileInfoFromPath<T>(true);
            Configurations = (OnAllConfigurationsWasReadFromRepository(read) ?? read).ToList();
        }

        protected virtual IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            return configs;
        }

        /// <summary>The configurations loaded (those that could be read).</summary>
        public List<T> GetConfigBaseInfo(bool addToCount = false)
        {
            return Configurations.Where(x => x?.Item != null).Select(x => x.Item).ToList();
        }

        /// <summary>The loaded configuration of that name; null when there is none.</summary>
        public T GetConfiguration(string configurationName)
        {
            return Configurations.FirstOrDefault(x => x.Item != null && GetName(x.Item) == configurationName)?.Item;
        }

        /// <summary>
        /// The configuration saved under that name (the file name.xml of the folder), read anew and
        /// adjusted as the loaded ones; null when there is no such file or it can't be read.
        /// </summary>
        public T GetConfigurationFromDisk(string name)
        {
            var file = Path.Combine(GetPath(), name + ".xml");
            if (!File.Exists(file))
            {
                return null;
            }

            var read = new SerializedTypeProvider(GetPath()).GetObjectsAndFileInfoFromPath<T>(true)
                .Where(x => string.Equals(Path.GetFullPath(x.Path), Path.GetFullPath(file), System.StringComparison.OrdinalIgnoreCase))
                .ToList();
            return (OnAllConfigurationsWasReadFromRepository(read) ?? read).FirstOrDefault()?.Item;
        }

        /// <summary>
        /// The configuration named by the folder's default record, else the first one, else null.
        /// </summary>
        public virtual T GetDefaultConfigItem()
        {
            var defaultName = DefaultConfigurationNameProvider.GetDefaultConfigInfo(GetPath()).ConfigurationName;
            return GetConfiguration(defaultName) ?? Configurations.FirstOrDefault(x => x.Item != null)?.Item;
        }

        private static string GetName(T item)
        {
            if (item is IXmlConfiguration xmlConfiguration)
            {
                return xmlConfiguration.ConfigurationName;
            }

            if (item is IConfiguration configuration)
            {
                return configuration.ConfigurationName;
            }

            return typeof(T).GetProperty("ConfigurationName")?.GetValue(item) as string;
        }
    }
}
