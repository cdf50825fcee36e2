using System;
using System.IO;
using System.Xml.Serialization;

namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// The name of the default configuration of a folder, kept in the folder's
    /// "_Default_Configuration.xml".
    /// </summary>
    public class DefaultConfigurationNameProvider
    {
        public const string FileName = "_Default_Configuration.xml";

        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// The file that the record is read from and written to.
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }

        /// <summary>
        /// The record of the folder; an empty name when the folder has none or it can't be read.
        /// </summary>
        public static DefaultConfigurationNameProvider GetDefaultConfigInfo(string path)
        {
            return GetDefaultConfigInfo<DefaultConfigurationNameProvider>(path);
        }

        /// <summary>
        /// The record of the folder, read as T (a record that keeps more than the name).
        /// </summary>
        public static T GetDefaultConfigInfo<T>(string path) where T : DefaultConfigurationNameProvider, new()
        {
            string file = Path.Combine(path ?? "", FileName);
            T result = null;
            try
            {
                if (File.Exists(file))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    using (var reader = File.OpenRead(file))
                    {
                        result = serializer.Deserialize(reader) as T;
                    }
                }
            }
            catch (Exception)
            {
                result = null;
            }

            result = result ?? new T();
            result.ConfigurationName = result.ConfigurationName ?? "";
            result.FilePath = file;
            return result;
        }

        /// <summary>
        /// Writes the record to its folder's file, creating the folder when needed.
        /// </summary>
        public void Persist()
        {
            string folder = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var serializer = new XmlSerializer(GetType());
            using (var writer = new StreamWriter(FilePath, false))
            {
                serializer.Serialize(writer, this);
            }
        }
    }
}
