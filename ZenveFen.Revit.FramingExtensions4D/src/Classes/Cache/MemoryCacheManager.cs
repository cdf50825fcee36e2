using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>
    /// Keeps the cached data in memory by key; data cached by type is kept under the type's full
    /// name.
    /// </summary>
    public class MemoryCacheManager : ICacheManager
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public T Get<T>(string key) where T : class
        {
            return _data.TryGetValue(key, out object data) ? data as T : null;
        }

        /// <summary>
        /// The value under the key, or the default of T when there is none of that type.
        /// </summary>
        public T GetBuiltInType<T>(string key)
        {
            return _data.TryGetValue(key, out object data) && data is T value ? value : default(T);
        }

        /// <summary>
        /// The data under the key; when there is none, the factory makes it and it is kept. A
        /// null from the factory is not kept.
        /// </summary>
        public T Get<T>(string key, Func<T> factory) where T : class
        {
            T data = Get<T>(key);
            if (data == null && factory != null)
            {
                data = factory();
                if (data != null)
                {
                    _data[key] = data;
                }
            }

            return data;
        }

        public T Get<T>() where T : class
        {
            return Get<T>(KeyOf<T>());
        }

        public T Get<T>(Func<T> factory) where T : class
        {
            return Get(KeyOf<T>(), factory);
        }

        public void Set(string key, object data)
        {
            _data[key] = data;
        }

        public bool IsSet(string key)
        {
            return _data.ContainsKey(key);
        }

        public void Remove(string key)
        {
            _data.Remove(key);
        }

        public void Remove<T>() where T : class
        {
            Remove(KeyOf<T>());
        }

        public void Clear()
        {
            _data.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        private static string KeyOf<T>()
        {
            return typeof(T).FullName;
        }
    }
}
