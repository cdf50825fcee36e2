using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;

namespace ZenveFen.Repository.Common
{
    /// <summary>
    /// The configurations of type T kept as XML files in one folder, with the folder's record of
    /// the default one.
    /// </summary>
    public class XmlConfigurationRepositoryBase<T> where T : IConfiguration
    {
        public XmlConfigurationRepositoryBase(string path, bool createDirectoryIfNotExists = true)
        {
            PathToDirectory = path;
            if (createDirectoryIfNotExists)
            {
                Directory.CreateDirectory(path);
            }

            DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(path);
            ReLoad();
        }

        public string PathToDirectory { get; }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; set; } = new List<DeserializedObjectFromFile<T>>();

        public string GetFullPath(string fileName)
        {
            return Path.Combine(PathToDirectory, fileName);
        }

        /// <summary>
        /// Reads the folder again (the default-name record is no configuration), then lets the
        /// subclass adjust what was read.
        /// </summary>
        public void ReLoad()
        {
            var provider = new SerializedTypeProvider(PathToDirectory)
            {
                ExcludeNames = new List<string> { DefaultConfigurationNameProvider.FileName }
            };
            Configurations = provider.GetObjectsAndFileInfoFromPath<T>(true);
            AfterReload();
        }

        public virtual void AfterReload()
        {
        }

        /// <summary>
        /// The configuration named by the folder's default record, else the first one, else null.
        /// </summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            var configurations = Configurations.ToList();
            return configurations.FirstOrDefault(x => x.Item != null && x.Item.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
                   ?? configurations.FirstOrDefault(x => x.Item != null);
        }

        /// <summary>
        /// The configurations themselves, read again first when asked.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool reload)
        {
            if (reload)
            {
                ReLoad();
            }

            return Configurations.Where(x => x.Item != null).Select(x => x.Item).ToList();
        }
    }
}
