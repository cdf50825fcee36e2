using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// The entities of a schema that the data storage elements of a document hold.
    /// </summary>
    public static class DataStorageUtils
    {
        /// <summary>The valid entities of the schema, one for each data storage element that holds one.</summary>
        public static List<Entity> GetSchemaEntities(this Document doc, Schema schema)
        {
            return doc.GetSchemaDataStoragesWithEntities(schema).Select(x => x.Entity).ToList();
        }

        /// <summary>Each data storage element that holds an entity of the schema, with that entity.</summary>
        public static List<DataStorageAndEntity> GetSchemaDataStoragesWithEntities(this Document doc, Schema schema)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(DataStorage)).Cast<DataStorage>()
                .Select(x => new DataStorageAndEntity(x, x.GetEntity(schema)))
                .Where(x => x.Entity.IsValid())
                .ToList();
        }
    }
}
