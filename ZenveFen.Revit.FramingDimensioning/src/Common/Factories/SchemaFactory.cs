/*
 * Builds Revit extensible-storage schemas that anyone can read and write, named by the constructor
 * argument and holding one map field.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Factories
{
    public class SchemaFactory : IFactory<Schema, Guid>
    {
        private string _name;
        public SchemaFactory(string name)
        {
            _name = name;
        }
        public Schema Create(Guid id)
        {
            // The non-generic overload always gives the map string values.
            return this.Create<string>(id);
        }

        public Schema Create<T>(Guid id)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(id);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(_name);
            // The field is a map whose keys are Guids and whose values are of type T.
            schemaBuilder.AddMapField("name", typeof(Guid), typeof(T));

            return schemaBuilder.Finish();
        }
    }
}
