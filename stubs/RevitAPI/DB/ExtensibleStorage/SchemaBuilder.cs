// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder (Revit API): builds and registers a schema.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<Field> _fields = new List<Field>();
        private string _schemaName;
        private string _documentation;

        public SchemaBuilder(Guid guid)
        {
            if (Schema.Lookup(guid) != null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A schema with this GUID already exists.");
            }
            _guid = guid;
        }

        /// <summary>
        /// This and the next two setters ignore their argument in this stub, unlike Revit, which
        /// stores the read and write access levels and the vendor id in the schema it builds.
        /// </summary>
        public SchemaBuilder SetReadAccessLevel(AccessLevel accessLevel) => this;

        public SchemaBuilder SetWriteAccessLevel(AccessLevel accessLevel) => this;

        public SchemaBuilder SetVendorId(string vendorId) => this;

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            _schemaName = schemaName;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            _documentation = documentation;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => AddField(new Field(fieldName, null, fieldType));

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => AddField(new Field(fieldName, keyType, valueType));

        public Schema Finish()
        {
            var schema = new Schema(_guid, _schemaName, _documentation, _fields);
            Schema.Register(schema);
            return schema;
        }

        private FieldBuilder AddField(Field field)
        {
            _fields.Add(field);
            return new FieldBuilder(field);
        }
    }
}
