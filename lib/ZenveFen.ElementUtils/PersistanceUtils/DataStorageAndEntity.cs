using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// A data storage element and the entity of a schema that it holds.
    /// </summary>
    public class DataStorageAndEntity
    {
        public DataStorageAndEntity(DataStorage dataStorage, Entity entity)
        {
            DataStorage = dataStorage;
            Entity = entity;
        }

        public DataStorage DataStorage { get; }

        public Entity Entity { get; }
    }
}
