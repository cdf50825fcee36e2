/*
 * Defines a disposable cache whose entries are looked up by a string key or by type. Some
 * overloads take a factory delegate, and there are set, test, remove and clear operations.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Cache
{
    using System;

    public interface ICacheManager : IDisposable
    {
        T Get<T>(string key)
            where T : class;

        /// <summary>
        /// This getter has no class constraint, unlike the other getters, so T may be a value type.
        /// </summary>
        T GetBuiltInType<T>(string key);

        T Get<T>(string key, Func<T> factory)
            where T : class;

        T Get<T>()
            where T : class;

        T Get<T>(Func<T> factory)
            where T : class;

        void Set(string key, object data);

        bool IsSet(string key);

        void Remove(string key);

        void Remove<T>()
            where T : class;

        void Clear();
    }
}
