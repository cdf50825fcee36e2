/*
 * Forwards every call unchanged to the CacheManager in the Classes.GlobalCache namespace, so
 * callers of either name reach the same store.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache
{
    /// <summary>
    /// The shared cache of GlobalCache, reached through static calls.
    /// </summary>
    public static class CacheManager
    {
        /// <summary>
        /// The qualified name is needed, since a bare CacheManager here would bind to this class
        /// and the call would recurse.
        /// </summary>
        public static T Get<T>(string key) where T : class => Classes.GlobalCache.CacheManager.Get<T>(key);

        public static T Get<T>(string key, Func<T> factory) where T : class => Classes.GlobalCache.CacheManager.Get(key, factory);

        public static T Get<T>() where T : class => Classes.GlobalCache.CacheManager.Get<T>();

        public static T Get<T>(Func<T> factory) where T : class => Classes.GlobalCache.CacheManager.Get(factory);

        public static void Set(string key, object data) => Classes.GlobalCache.CacheManager.Set(key, data);

        public static void Remove(string key) => Classes.GlobalCache.CacheManager.Remove(key);

        public static void Remove<T>() where T : class => Classes.GlobalCache.CacheManager.Remove<T>();
    }
}
