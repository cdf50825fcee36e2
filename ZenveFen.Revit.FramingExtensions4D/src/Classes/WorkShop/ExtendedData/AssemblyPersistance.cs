/*
 * Registers and looks up one extensible-storage schema with a fixed GUID and a single
 * string-to-string map field. AssemblyInfo keeps serialized XML under keys inside that one map, so
 * ConfigurationFieldName is only a map key, not a schema field. Reads go through GetSchema, which
 * never creates anything; writes go through GetOrCreateSchema.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public static class AssemblyPersistance {
    private const string _schemaName = "tools4Revit_SmartAssembliesInfo";
    private const string _documentation = "Schema for Smart Assemblies tool information.";
    private const string _fieldName = "Info";
    private const string _configurationFieldName = "Configuration";
    public static string FieldName {
      get {
        return _fieldName;
      }
    }

    public static string ConfigurationFieldName {
      get {
        return _configurationFieldName;
      }
    }

    /// <summary>
    /// Public read and write access lets any add-in use the entity, and the map field and the
    /// schema share one documentation string.
    /// </summary>
    private static Schema CreateSchema() {
      var schemaBuilder = new SchemaBuilder(_schemaGuid);
      schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
      schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
      schemaBuilder.SetVendorId("NORSATIA");
      schemaBuilder.SetSchemaName(_schemaName);
      schemaBuilder.SetDocumentation(_documentation);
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
    /// Looks the GUID up first so the builder runs only when nothing is registered yet; any
    /// exception yields null, which writers treat as nothing to store.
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

    private static Guid _schemaGuid = new Guid("0C881CE1-1CD3-4ACE-B67D-F0203F4CD53E");
  }
}
