// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.Schema (Revit API): a registered layout of
// data that elements can hold; one schema per GUID in the session.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields;

        internal Schema(Guid guid, string schemaName, string documentation, IEnumerable<Field> fields)
        {
            GUID = guid;
            SchemaName = schemaName;
            Documentation = documentation;
            _fields = fields.ToList();
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public string Documentation { get; }

        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);

        public static Schema Lookup(Guid guid)
        {
            lock (Registered)
            {
                return Registered.TryGetValue(guid, out var schema) ? schema : null;
            }
        }

        internal static void Register(Schema schema)
        {
            lock (Registered)
            {
                if (Registered.ContainsKey(schema.GUID))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("A schema with this GUID already exists.");
                }
                Registered.Add(schema.GUID, schema);
            }
        }
    }
}
