/*
 * Stores configurations as XML files, one per configuration, in a directory whose path is asked
 * from the provider on every call. The file name is the configuration's Name plus ".xml"; lookups
 * and deletes rebuild that path from a name. Get lists the *.xml files, strips them to bare names,
 * and loads each through the same single-item path, so unreadable names are skipped as None. Every
 * loaded object passes through the AfterDeserialize hook before it is returned. Save writes to the
 * same file name, replacing an existing file of that name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;
using SerializationUtils = ZenveFen.Utilities.SerializationUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Config;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

    public class ConfigurationFileRepository<T> : IRepository<T> where T : class, IConfiguration 
    {
        /// <summary>
        /// Provide is called at each operation, so a provider can point the repository at a
        /// different directory between calls.
        /// </summary>
        private readonly IProvider<string> _repositoryPathProvider;


        /// <summary>
        /// Wraps a fixed directory path in a provider that always returns it.
        /// </summary>
        public ConfigurationFileRepository(string repositoryPath)
            : this(new QuickProvider<string>(repositoryPath))
        {

        }

        public ConfigurationFileRepository(IProvider<string> repositoryPathProvider)
        {
            _repositoryPathProvider = repositoryPathProvider;
        }

        /// <summary>
        /// Get the evaluation settings from the repository path
        /// </summary>
        public List<T> Get()
        {
            IEnumerable<string> names = GetFileNames();

            // Full paths are reduced to bare names and then rebuilt: "dir/A.xml" becomes "A",
            // which DeserializeConfiguration turns back into "dir/A.xml".
            return DeserializeConfigurations(names.Select(n => Path.GetFileNameWithoutExtension(n)));
        }

        /// <summary>
        /// Tries to get the setting from the repository with the specified name
        /// </summary>
        public Maybe<T> Get(string name)
        {
            // The lookup result is returned as is, so a missing file yields None.
            return DeserializeConfiguration(name);
        }

        public void Delete(object name)
        {
            // The name is used through ToString; deleting a name with no file does nothing.
            var path = Path.Combine(_repositoryPathProvider.Provide(), name.ToString()) + ".xml";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void Save(T configuration)
        {
            SerializeConfiguration(configuration);
        }

        private List<T> DeserializeConfigurations(IEnumerable<string> configNames)
        {
            List<T> configurations = new List<T>();
            foreach (var n in configNames)
            {
                // Do runs only for a found configuration, so missing files add nothing to the
                // list.
                DeserializeConfiguration(n)
                    .Do(c => configurations.Add(c));
            }

            return configurations;
        }

        private Maybe<T> DeserializeConfiguration(string configName)
        {
            string path = Path.Combine(_repositoryPathProvider.Provide(), configName) + ".xml";
            if (!File.Exists(path))
            {
                return Maybe<T>.None();
            }

            // DeserializeXml is called with the target type and two false flags, and the result is
            // cast with as T.
            T configuration = SerializationUtils.Serializer.DeserializeXml(typeof(T), path, false, false) as T;
            // Subclasses can adjust each object here before any caller sees it.
            AfterDeserialize(configuration);

            return Maybe<T>.Some(configuration);
        }

        private void SerializeConfiguration(T configuration)
        {
            // Serialization or file errors are passed on, so Save reports failure to
            // callers.
            var path = Path.Combine(_repositoryPathProvider.Provide(), configuration.Name) + ".xml";
            SerializationUtils.Serializer.SerializeXml(configuration, path);
        }

        private IEnumerable<string> GetFileNames()
        {
            var directoryPath = _repositoryPathProvider.Provide();

            // A null or missing directory gives an empty list rather than an error.
            if (directoryPath == null || !Directory.Exists(directoryPath))
                return Enumerable.Empty<string>();
            else
            {
              var directoryInfo = new System.IO.DirectoryInfo(directoryPath);

              // The file listing is lazy and is read only when Get enumerates the names.
              return directoryInfo.EnumerateFiles("*.xml").Select(f => f.FullName);
              
            }
        }

        /// <summary>
        /// Empty by default; it is called with the freshly deserialized T.
        /// </summary>
        protected virtual void AfterDeserialize<TConfig>(TConfig config)
        {

        }
    }
}
