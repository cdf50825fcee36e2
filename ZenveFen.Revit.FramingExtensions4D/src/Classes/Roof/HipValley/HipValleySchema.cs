/*
 * Defines a Revit extensible-storage schema that holds one string-to-string map field, identified
 * by a replaceable GUID. GetSchema only looks the schema up, while GetOrCreateSchema builds it
 * through CreateSchema when the lookup finds nothing. Both return null if anything throws.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley {
    public class HipValleySchema {
        static Guid _schemaGuid = new Guid("59BC8DF2-7168-4697-9F00-F18AAEC47B03");
        static readonly string _schemaName = "t4r_RoofHipValleyInfo";
        static readonly string _documentation = "Schema for inserted hip/valley rafter info";
        static readonly string _fieldName = "Info";

        public static string FieldName {
            get { return _fieldName; }
        }

        public static Guid SchemaGuid {
            get { return _schemaGuid; }
            // CreateSchema and both lookups read the current value, so changing it points them at
            // a different schema.
            set { _schemaGuid = value; }
        }

        static Schema CreateSchema() {
            var schemaBuilder = new SchemaBuilder(_schemaGuid);

            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);

            schemaBuilder.SetVendorId(@"AGAC");

            schemaBuilder.SetSchemaName(_schemaName);
            if(_documentation != null) { schemaBuilder.SetDocumentation(_documentation); }

            // Entries are keyed and valued by strings, and the field reuses the schema's
            // documentation text.
            FieldBuilder _fieldBuilder = schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string));
            _fieldBuilder.SetDocumentation(_documentation);

            Schema schema = schemaBuilder.Finish();

            return schema;
        }

        public static Schema GetSchema() {
            try {
                Schema schema = Schema.Lookup(_schemaGuid);

                return schema;
            }
            catch { }

            return null;
        }

        public static Schema GetOrCreateSchema() {
            try {
                Schema schema = Schema.Lookup(_schemaGuid);
                // Building only after a null lookup keeps the schema from being created twice for
                // the same GUID.
                if(schema == null) { schema = CreateSchema(); }

                return schema;
            }
            catch { }

            return null;
        }
    }
}
