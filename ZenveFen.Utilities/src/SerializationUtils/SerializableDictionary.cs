/*
 * XmlSerializer calls WriteXml and ReadXml with its own root element already open. WritePart and
 * ReadPart each handle one "key" or "value" element, running a nested XmlSerializer for the part's
 * runtime type. Reading walks the "item" elements in document order and stores each pair with the
 * indexer, so a repeated key keeps the last value read instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenveFen.Utilities.SerializationUtils
{
    /// <summary>
    /// A dictionary that XmlSerializer can write and read: each entry is an "item" element with a
    /// "key" and a "value" element. Each key and value is written as its own runtime type, named in
    /// the element's "type" attribute, so a dictionary of objects reads back the same types.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement must be read before ReadStartElement moves past the element, because
            // an empty dictionary element has no end tag for the final ReadEndElement to consume.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }

            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                // Elements not named "item" are skipped whole, so extra content does not stop the
                // read.
                if (reader.LocalName != "item")
                {
                    reader.Skip();
                    reader.MoveToContent();
                    continue;
                }

                reader.ReadStartElement("item");
                reader.MoveToContent();
                // The key is read before the value, in the order WriteXml writes them, and
                // ReadStartElement in ReadPart throws when the element names come in another
                // order.
                TKey key = (TKey)ReadPart(reader, "key", typeof(TKey));
                reader.MoveToContent();
                TValue value = (TValue)ReadPart(reader, "value", typeof(TValue));
                reader.MoveToContent();
                reader.ReadEndElement();
                reader.MoveToContent();

                this[key] = value;
            }

            // Consumes the dictionary's end tag, leaving the reader just after the element as
            // XmlSerializer expects.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // No outer element is written here, because the serializer has already opened the root
            // named by XmlRoot.
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement("item");
                WritePart(writer, "key", pair.Key);
                WritePart(writer, "value", pair.Value);
                writer.WriteEndElement();
            }
        }

        private static void WritePart(XmlWriter writer, string name, object part)
        {
            writer.WriteStartElement(name);
            // A null part becomes an empty element with no type attribute, which ReadPart reads
            // back as null.
            if (part != null)
            {
                Type type = part.GetType();
                // The assembly-qualified name lets Type.GetType find the type in another assembly
                // when reading.
                writer.WriteAttributeString("type", type.AssemblyQualifiedName);
                new XmlSerializer(type).Serialize(writer, part);
            }

            writer.WriteEndElement();
        }

        private static object ReadPart(XmlReader reader, string name, Type declared)
        {
            string typeName = reader.GetAttribute("type");
            // The type attribute is taken before ReadStartElement moves off the element and its
            // attributes.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement(name);
                return null;
            }

            // A missing attribute, or a name Type.GetType cannot resolve (it then returns null),
            // falls back to the declared type.
            Type type = string.IsNullOrEmpty(typeName) ? declared : (Type.GetType(typeName) ?? declared);
            reader.ReadStartElement(name);
            reader.MoveToContent();
            object part = new XmlSerializer(type).Deserialize(reader);
            reader.MoveToContent();
            reader.ReadEndElement();
            return part;
        }
    }
}
