using System.Collections.Generic;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Repository.Repositories.Interfaces
{
    /// <summary>
    /// The configurations read from the XML files of one folder, with the record of which of them
    /// is the default.
    /// </summary>
    public interface IConfigurationFilesRepositorySimple<T>
    {
        DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }
}
