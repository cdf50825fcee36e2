using System;
using System.IO;
using System.Xml.Serialization;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Repository.Data.Xml.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Repository.Repositories.Implementations
{
    /// <summary>
    /// Keeps a T in an XML file: Load reads the file through the reader, and hands out the factory's
    /// new T when there is no file or it can't be read; Save writes the file, making its folder.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T>
    {
        private readonly string _path;
        private readonly IXmlReader<T> _reader;
        private readonly IFactory<T> _factory;

        public XmlFileRepository(string path, IXmlReader<T> reader, IFactory<T> factory)
        {
            _path = path;
            _reader = reader;
            _factory = factory;
        }

        public T Load()
        {
            if (File.Exists(_path))
            {
                try
                {
                    return _reader.Read();
                }
                catch (Exception)
                {
                }
            }
            return _factory.Construct();
        }

        public void Save(T item)
        {
            string folder = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (var stream = File.Create(_path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }
    }
}
