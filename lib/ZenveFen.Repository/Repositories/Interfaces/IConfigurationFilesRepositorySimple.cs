using System.Collections.Generic;
using ZenveFen.Repository.Common;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A folder of XML configuration files of one kind, as the objects read from them. (The
    /// repositories also keep a default configuration, each in its own way: not every one names
    /// it through a DefaultConfigurationNameProvider or gives it through GetDefaultConfig.)
    /// </summary>
    public interface IConfigurationFilesRepositorySimple<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }
    }
}
