/*
 * Follows the same schema pattern for sheets: one fixed GUID and a single string-to-string map
 * field named SheetInfo. SheetExtendedData stores its XML in that map under a key equal to the
 * field name. GetSchema only looks up and returns null when nothing is registered, so reading a
 * sheet never creates the schema.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public static class SheetDataPersistance {
    private static Guid _schemaGuid = new Guid("30566526-2DB7-441C-82B9-C8A4AA8545C4");
    private static string _schemaName = "t4r_SheetInfo";
    private static string _documentation = "Schema for assembly sheets created with t4r tools.";
    private static string _fieldName = "SheetInfo";

    public static string FieldName {
      get {
        return _fieldName;
      }
    }
    private static Schema CreateSchema() {
      var schemaBuilder = new SchemaBuilder(_schemaGuid);
      schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
      schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
      schemaBuilder.SetVendorId("NORSATIA");
      schemaBuilder.SetSchemaName(_schemaName);

      if(_documentation != null) {
        schemaBuilder.SetDocumentation(_documentation);
      }

      var fb = schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string));
      fb.SetDocumentation(_documentation);
      var schema = schemaBuilder.Finish();

      return schema;
    }

    public static Schema GetSchema() {
      try {
        var schema = Schema.Lookup(_schemaGuid);

        return schema;
      } catch(Exception) {
      }
      return null;
    }

    /// <summary>
    /// Only the write path calls this, so the schema is registered the first time sheet data is
    /// stored; exceptions turn into a null result.
    /// </summary>
    public static Schema GetOrCreateSchema() {
      try {
        var schema = Schema.Lookup(_schemaGuid);

        if(schema == null) {
          schema = CreateSchema();
        }

        return schema;
      } catch(Exception) {
      }
      return null;
    }
  }
}
