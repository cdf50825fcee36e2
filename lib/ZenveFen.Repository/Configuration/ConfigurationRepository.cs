using System.Collections.Generic;
using System.Linq;
using ZenveFen.Repository.Common;

namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// The configurations of type T kept as XML files in one folder, looked up by name; where none
    /// has the name, the predefined one stands in.
    /// </summary>
    public class ConfigurationRepository<T> where T : class, IXmlConfiguration
    {
        private readonly string _path;

        public ConfigurationRepository(string path)
        {
            _path = path;
        }

        /// <summary>The configuration that the repository gives when its folder holds none that fits.</summary>
        protected virtual T GetPredefinedConfiguration()
        {
            return null;
        }

        /// <summary>The configuration of those read that stands in for a missing name.</summary>
        protected virtual T GetPredefinedConfiguration(List<T> configurations)
        {
            return null;
        }

        /// <summary>
        /// The configuration of the folder with the name; else the predefined one among those read;
        /// else the repository's own predefined one.
        /// </summary>
        protected T GetConfigurationByName(string name)
        {
            List<T> configurations = new SerializedTypeProvider(_path).GetObjectsAndFileInfoFromPath<T>()
                .Where(x => x.Item != null).Select(x => x.Item).ToList();
            return configurations.FirstOrDefault(x => x.ConfigurationName == name)
                   ?? GetPredefinedConfiguration(configurations)
                   ?? GetPredefinedConfiguration();
        }
    }
}
