/*
 * Stores objects as XML strings in Revit Extensible Storage. Each DataStorage holds one entity of
 * the HipValleySchema whose field is a string-to-string map, with the serialized object under the
 * key FieldName. Persist writes into a DataStorage supplied by the caller. GetAllPersisted and
 * GetAllDataStoragesWithEntities read back every entity of the schema in the document, and the
 * latter keeps each value paired with its storage so the storage can be deleted.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  /// <summary>
  /// Persistance pre objekt Hip Valley
  /// </summary>
  public class HipValleyPeristance : HipValleySchema
  {
    /// <summary>
    /// If the storage already has an entity, it is reused and its map updated, so other keys in it
    /// survive; otherwise a new entity with a one-entry map is set.
    /// </summary>
    public static void Persist<T>(Document doc, T info, DataStorage dataStorage)
    {
      Schema schema = HipValleySchema.GetOrCreateSchema();
      Entity entity = new Entity(schema);
      Entity existing = dataStorage.GetEntity(schema);
      IDictionary<string, string> data = new Dictionary<string, string>();
      Field field = schema.GetField(FieldName);

      if (existing.IsValid())
      {
        entity = existing;
        data = entity.Get<IDictionary<string, string>>(field);
      }

      if (data.ContainsKey(FieldName))
      {
        data[FieldName] = info.SerializeXml();
      }
      else
      {
        data.Add(FieldName, info.SerializeXml());
      }


      entity.Set(field, data);
      dataStorage.SetEntity(entity);

    }

    /// <summary>
    /// Entities that are invalid, lack the key or fail to deserialize are skipped without notice.
    /// The result can therefore be shorter than the entity count, and a wider failure gives an
    /// empty or partial list.
    /// </summary>
    public static List<T> GetAllPersisted<T>(Document doc)
    {
      List<T> result = new List<T>();

      try
      {
        List<Entity> schemaEntities = doc.GetSchemaEntities(HipValleySchema.GetOrCreateSchema());

        if (!schemaEntities.IsNullOrEmptyIList())
        {
          foreach (Entity entity in schemaEntities)
          {
            try
            {
              if (entity != null && entity.IsValid())
              {
                try
                {
                  var dictionary = entity.Get<IDictionary<string, string>>(FieldName);

                  try
                  {
                    T value = (T)Serializer.DeserializeXml(dictionary[FieldName], typeof(T), true);
                    if (value != null)
                    {
                      result.Add(value);
                    }
                  }
                  catch { }
                }
                catch { }
              }
            }
            catch { }
          }
        }
      }
      catch { }
      return result;
    }

    /// <summary>
    /// Returns default(T), which is null for reference types, when reading the map or deserializing
    /// fails.
    /// </summary>
    private static T GetEntityValue<T>(Entity entity)
    {

      try
      {

        var dictionary = entity.Get<IDictionary<string, string>>(FieldName);

        try
        {
          return (T)Serializer.DeserializeXml(dictionary[FieldName], typeof(T), true);
        }
        catch { }
      }
      catch { }

      return default(T);
    }

    /// <summary>
    /// Unlike GetAllPersisted, this keeps every storage even when its value could not be read, so
    /// callers must expect a null Value.
    /// </summary>
    public static List<DataStorageAndEntityAndValue<T>> GetAllDataStoragesWithEntities<T>(Document doc)
    {
      List<DataStorageAndEntityAndValue<T>> result = new List<DataStorageAndEntityAndValue<T>>();

      var dataStoragesAndEntities = doc.GetSchemaDataStoragesWithEntities(GetOrCreateSchema());
      dataStoragesAndEntities.ForEach(x => result.Add(new DataStorageAndEntityAndValue<T>(x, GetEntityValue<T>(x.Entity))));

      return result;
    }
  }


  /// <summary>
  /// Pairs a DataStorage and its entity with the deserialized value, so a caller can inspect the
  /// value and then delete the storage.
  /// </summary>
  public class DataStorageAndEntityAndValue<T>
  {
    private DataStorageAndEntity _dataStorageAndEntity;
    private T _value;

    public DataStorageAndEntity StorageAndEntity
    {
      get { return _dataStorageAndEntity; }
      set { _dataStorageAndEntity = value; }
    }
    public T Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public DataStorageAndEntityAndValue(DataStorageAndEntity dataStorageAndEntity, T value)
    {
      this._dataStorageAndEntity = dataStorageAndEntity;
      this._value = value;
    }
  }
}
