// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.Entity (Revit API): the values of a schema's
// fields, as an element holds them. Map fields are read and written as dictionaries.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>An invalid entity, with no schema.</summary>
        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new ArgumentNullException(nameof(schema));
        }

        public Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (var pair in other._values)
            {
                _values[pair.Key] = Copy(pair.Value);
            }
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public T Get<T>(string fieldName) => Get<T>(GetField(fieldName));

        public T Get<T>(Field field)
        {
            if (_values.TryGetValue(field.FieldName, out var value))
            {
                return (T)Copy(value);
            }
            if (field.KeyType != null)
            {
                // An unset map field reads as an empty map.
                var map = Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                return (T)map;
            }
            return default(T);
        }

        public void Set<T>(string fieldName, T value) => Set(GetField(fieldName), value);

        public void Set<T>(Field field, T value) => _values[field.FieldName] = Copy(value);

        private Field GetField(string fieldName)
        {
            var field = Schema?.GetField(fieldName);
            if (field == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The schema has no field named " + fieldName + ".");
            }
            return field;
        }

        /// <summary>Maps are copied, so an entity keeps its own values as Revit's does.</summary>
        private static object Copy(object value)
        {
            if (value != null && value.GetType().IsGenericType && value is System.Collections.IDictionary map)
            {
                var copy = (System.Collections.IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(value.GetType().GetGenericArguments()));
                foreach (System.Collections.DictionaryEntry entry in map)
                {
                    copy.Add(entry.Key, entry.Value);
                }
                return copy;
            }
            return value;
        }
    }
}
