using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Peristance
{
    /// <summary>
    /// The extensible storage schema under which a frame host keeps its frames: one map field of
    /// the frame parts' names to their XML.
    /// </summary>
    public static class WallFrameDataPerisistance
    {
        private const string _schemaName = "tools4Revit_WallFrameInfo";
        private const string _documentation = "Schema for the frames of a framed host.";
        private const string _fieldName = "Info";

        /// <summary>
        /// Changing this GUID would orphan the frames already kept in models.
        /// </summary>
        private static readonly Guid _schemaGuid = new Guid("3A6F0B52-8C1D-4E7A-9B26-51D3C0E4A7F8");

        public static string FieldName => _fieldName;

        /// <summary>
        /// The schema, made the first time it is asked for in a session; null when that fails.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid) ?? CreateSchema();
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static Schema CreateSchema()
        {
            var schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("NORSATIA");
            schemaBuilder.SetSchemaName(_schemaName);
            schemaBuilder.SetDocumentation(_documentation);
            var fieldBuilder = schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string));
            fieldBuilder.SetDocumentation(_documentation);
            return schemaBuilder.Finish();
        }
    }
}
