/*
 * Rebuilds one T with XmlSerializer from the whole file at the path given at construction. The
 * file is opened anew on each Read and closed afterwards.
 */
using System.IO;
using System.Xml.Serialization;
using ZenveFen.Repository.Data.Xml.Interfaces;

namespace ZenveFen.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads the whole file as one serialized T.
    /// </summary>
    public class XmlFullReader<T> : IXmlReader<T>
    {
        private readonly string _path;

        public XmlFullReader(string path)
        {
            _path = path;
        }

        public T Read()
        {
            using (var stream = File.OpenRead(_path))
            {
                // A missing file throws from OpenRead, and XML that does not fit T throws from
                // Deserialize; both exceptions leave Read.
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
