/*
 * Owns the extensible-storage schema for assembly view data: a fixed GUID and one string-to-string
 * map field named ViewInfo. AssemblyViewInfo writes its own XML under a map key equal to that
 * field name. It creates the schema through GetOrCreateSchema and reads through GetSchema, which
 * returns null rather than creating it.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public static class AssemblyViewInfoDataPersistance {
    private static Guid _schemaGuid = new Guid("DFCEA917-D086-4591-827B-3EFE1152086F");
    private static string _schemaName = "tools4Revit_AssemblyViewInfo";
    private static string _documentation = "Schema for assmebly views created with tools4Revit tools.";
    private static string _fieldName = "ViewInfo";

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
    /// Creates the schema only when the lookup finds nothing for the GUID; any exception, including
    /// one from the builder, returns null, and writers then skip storing.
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
