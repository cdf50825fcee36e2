/*
 * SaveInfo writes the object as XML text into a string field and attaches an entity of the schema
 * to the element. GetInfo and HasInfo look the schema up by GUID and read that field back.
 * GetSchema builds the schema only when none exists under the GUID, and an existing one is reused
 * as found, so the field name must match the one it was built with. SaveInfo and DeleteAllFrom
 * change the element, so Revit requires an open transaction around them.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Keeps an object of T on an element, as XML text in one field of an extensible storage schema.
    /// </summary>
    public class GeneralElementSchema<T>
    {
        private readonly Guid _schemaGuid;
        private readonly string _schemaName;
        private readonly string _documentation;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
        {
            _schemaGuid = schemaGuid;
            _schemaName = schemaName;
            _documentation = documentation;
            _fieldName = fieldName;
        }

        public void SaveInfo(Element element, T info)
        {
            var entity = new Entity(GetSchema());
            entity.Set(_fieldName, Serialize(info));
            // SetEntity replaces any entity of this schema already on the element, so saving again
            // overwrites.
            element.SetEntity(entity);
        }

        /// <summary>
        /// The object stored on the element; the default of T when it holds none.
        /// </summary>
        public T GetInfo(Element element)
        {
            // A missing schema gives the default without building one, so reading never creates a
            // schema.
            var schema = Schema.Lookup(_schemaGuid);
            if (schema == null)
            {
                return default(T);
            }
            var entity = element.GetEntity(schema);
            // The entity is invalid when the element holds none of this schema, and IsValid guards
            // the Get.
            var text = entity.IsValid() ? entity.Get<string>(_fieldName) : null;
            // Empty text counts as nothing stored, the same as no entity.
            return string.IsNullOrEmpty(text) ? default(T) : Deserialize(text);
        }

        /// <summary>True when the element holds an object of this schema.</summary>
        public bool HasInfo(Element element)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema == null)
            {
                return false;
            }
            var entity = element.GetEntity(schema);
            return entity.IsValid() && !string.IsNullOrEmpty(entity.Get<string>(_fieldName));
        }

        private Schema GetSchema()
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null)
            {
                return schema;
            }
            var builder = new SchemaBuilder(_schemaGuid);
            // Public access lets any add-in read and write this data.
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetSchemaName(_schemaName);
            builder.SetDocumentation(_documentation);
            // A single string field holds the XML of any T, so the shape of T can change without a
            // new schema, as long as stored XML still deserializes.
            builder.AddSimpleField(_fieldName, typeof(string));
            return builder.Finish();
        }

        private static string Serialize(T info)
        {
            using (var writer = new StringWriter())
            {
                // XmlSerializer requires T to be a public type with a parameterless constructor,
                // and otherwise its constructor throws.
                new XmlSerializer(typeof(T)).Serialize(writer, info);
                return writer.ToString();
            }
        }

        private static T Deserialize(string text)
        {
            using (var reader = new StringReader(text))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>Removes what the schema keeps on the element.</summary>
        public void DeleteAllFrom(Element element)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null)
            {
                // Deleting by schema removes the element's whole entity of that schema.
                element.DeleteEntity(schema);
            }
        }
    }
}
