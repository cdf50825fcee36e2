using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The cache that the framing tools share while a document is open; the tool's start clears
    /// it.
    /// </summary>
    public static class GlobalCache
    {
        public static ICacheManager CacheManager { get; } = new MemoryCacheManager();
    }
}
