using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.Utilities.SerializationUtils
{
    /// <summary>
    /// Writes objects to XML files and reads them back with XmlSerializer.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Writes the object to the file as XML, replacing what the file held.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string sFullPath)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using (StreamWriter writer = new StreamWriter(sFullPath, false, new System.Text.UTF8Encoding(false)))
            {
                serializer.Serialize(writer, oSerializationObject);
            }
        }

        /// <summary>
        /// Reads an object of the given type from the XML file. With catchExceptions a failed read
        /// gives null instead of throwing. With useCanDeserializeToCheck a file whose root element
        /// does not belong to the type gives null without being read.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFullPath, bool catchExceptions, bool useCanDeserializeToCheck)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(oSerializationClass);
                using (XmlReader reader = XmlReader.Create(sFullPath))
                {
                    if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                    {
                        return null;
                    }
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                if (!catchExceptions)
                {
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// The object written as XML text.
        /// </summary>
        public static string SerializeXml(this object oSerializationObject)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, oSerializationObject);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads an object of the given type from XML text. With deserializeBackOnErrors a failed read
        /// gives null instead of throwing.
        /// </summary>
        public static object DeserializeXml(string xml, Type oSerializationClass, bool deserializeBackOnErrors = true)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(oSerializationClass);
                using (StringReader reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                if (!deserializeBackOnErrors)
                {
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// A deep copy of the object made by writing it as XML (as its runtime type) and reading
        /// it back; null for null.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }

            Type type = source.GetType();
            return (T)DeserializeXml(SerializeXml(source), type, false);
        }
    }
}
