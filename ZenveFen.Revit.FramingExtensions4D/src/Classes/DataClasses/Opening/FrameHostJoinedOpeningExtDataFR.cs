using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Extensible data schema for 1.8
    /// </summary>
    public static class FrameHostJoinedOpeningsExtendedData
    {
        /// <summary>
        /// This GUID identifies the schema in the document. Changing it would leave data stored
        /// under the old schema unreadable by this code.
        /// </summary>
        private static readonly Guid SchemaGuid = new Guid("DDBB8C87-EC25-4849-A49B-1FE1EC8BE608");
        private static readonly string _schemaName = "t4r_Framing_JoinedOpenings";
        private static readonly string _documentation = "Schema for joined openings of t4r framing tools.";
        private static readonly string _fieldName = "JoinInfo";
        /// <summary>
        /// Callers use this name to read and write the string map field on an entity of this
        /// schema.
        /// </summary>
        public static string FieldName { get { return _fieldName; } }
        // Create a schema with a map field of string keys and string values.
        private static Schema CreateSchema()
        {
            // The Guid is required and must be unique among the set of Schemas used within
            // an Autodesk Revit session.

            SchemaBuilder schemaBuilder = new SchemaBuilder(SchemaGuid);

            // Next, set the read access levels.
            // In this instance, anyone can read the data.
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);

            // Next, set the write access levels.
            // In this instance, anyone can write the data.
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);

            // Required to set the vendor id.
            schemaBuilder.SetVendorId("AGAC");

            //Finally we can assign the schema name and documentation.
            schemaBuilder.SetSchemaName(_schemaName);
            if (_documentation != null)
            {
                schemaBuilder.SetDocumentation(_documentation);
            }
            //I add a map field of strings to the data field.
            FieldBuilder fieldBuilder;

            // The map has string keys and string values. Entities must read and write it as
            // IDictionary of string to string.
            fieldBuilder = schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string)); ;
            fieldBuilder.SetDocumentation(_documentation);
            
            // Finish registers the schema for the session. A later Lookup with the same GUID
            // returns it.
            Schema schema = schemaBuilder.Finish();
            return schema;
        }
        //I then provide a method to get a preexisting data schema.
        public static Schema GetSchema()
        {
            try
            {
                //The data schema is looked up through the Guid for the schema.
                return Schema.Lookup(SchemaGuid);
            }
            catch (Exception)
            {
                //Do nothing right now, but test again for null to see if the schema isn't there.
            }
            return null;
        }
        //Gets the schema, which will be created if it doesn't exist.
        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }
                return schema;
            }
            catch (Exception)
            {
                //Do nothing right now, but test again for null to see if the schema isn't there.
            }
            return null;
        }
    }
    public class JoinedOpenig
    {
        /// <summary>
        /// The list starts empty, never null, so callers can add to it right away.
        /// </summary>
        public List<string> JoinedOpenings = new List<string>();
        public JoinedOpenig(){

        }
    }

 
}
