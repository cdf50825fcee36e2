using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.Repository.Common
{
    /// <summary>
    /// Reads the objects of one type from the XML files at the top of a folder.
    /// </summary>
    public class SerializedTypeProvider
    {
        private readonly string _path;

        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// File names (with extension, any case) that are never read.
        /// </summary>
        public List<string> ExcludeNames { get; set; } = new List<string>();

        /// <summary>
        /// Every *.xml file of the folder that holds a T, with its path, ordered by file name. A
        /// file that can't be read is skipped. With useCanDeserializeToCheck a file whose root
        /// element is not a T is passed over without being read; without it such a file fails to
        /// read and is skipped the same way. A missing folder gives an empty list.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool useCanDeserializeToCheck = true)
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (string.IsNullOrEmpty(_path) || !Directory.Exists(_path))
            {
                return result;
            }

            var excluded = new HashSet<string>(ExcludeNames ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            var serializer = new XmlSerializer(typeof(T));

            foreach (string file in Directory.GetFiles(_path, "*.xml", SearchOption.TopDirectoryOnly).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                if (excluded.Contains(Path.GetFileName(file)))
                {
                    continue;
                }

                try
                {
                    using (XmlReader reader = XmlReader.Create(file))
                    {
                        if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                        {
                            continue;
                        }

                        if (serializer.Deserialize(reader) is T item)
                        {
                            result.Add(new DeserializedObjectFromFile<T>(item, file));
                        }
                    }
                }
                catch (Exception)
                {
                    // A file that is not a readable T is no configuration of this folder.
                }
            }

            return result;
        }
    }
}
